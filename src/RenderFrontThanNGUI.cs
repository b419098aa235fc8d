/*
 * Sets the render queue of every active Renderer under this object to rQueue at Start and whenever
 * render_queue is assigned.
 */
using UnityEngine;
public class RenderFrontThanNGUI : MonoBehaviour
{
    [SerializeField]
    private int rQueue = 4000;
    public int render_queue
    {
        get { return rQueue; }
        set { rQueue = value; setRenderQueue(transform); }

    }
    void Start()
    {
        setRenderQueue(transform);
    }
    private void setRenderQueue(Transform in_transform)
    {
        Renderer[] renderArray = in_transform.GetComponentsInChildren<Renderer>();
        foreach (var rend in renderArray)
        {
            // Renderer.material gives each renderer its own material instance.
            if (rend.material != null)
            {
                rend.material.renderQueue = rQueue;
            }
        }
    }

}
