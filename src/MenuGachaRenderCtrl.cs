/*
 * Sets every material under this object's transform to the render queue rQueue, once in Start and
 * again whenever reset_ is set to true.
 */
using UnityEngine;

public class MenuGachaRenderCtrl : MonoBehaviour
{

    [SerializeField] private bool reset_ = false;
    [SerializeField] private int rQueue = 3200;

    private void Start()
    {
        setRenderQueue(this.transform);

    }

    private void Update()
    {
        if (reset_)
        {
            reset_ = false;
            // reset_ is cleared before the walk, so each time it is set the queue is reapplied
            // only once.
            setRenderQueue(this.transform);
        }

    }

    // tに入れられたオブジェクトのマテリアル（複数）のレンダーキューを変更する
    private void setRenderQueue(Transform in_transform)
    {

        // Rendererが無いならスルー        
        if (in_transform.gameObject.GetComponent<Renderer>() != null)
        {

            // materialが無いならスルー            
            if (in_transform.gameObject.GetComponent<Renderer>().material != null)
            {

                Renderer ren = in_transform.gameObject.GetComponent<Renderer>();
                // Renderer.material returns this renderer's own material instance, so the new
                // queue does not change materials shared with other renderers.
                ren.material.renderQueue = rQueue;
            }

        }

        // tの子要素も実行
        for (int i = 0; i < in_transform.childCount; i++)
        {
            // Depth-first recursion through the hierarchy; objects without a Renderer are skipped,
            // but their children are still visited.
            setRenderQueue(in_transform.GetChild(i));
        }

    }

}
