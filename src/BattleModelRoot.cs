/*
 * Holds the battle's model anchors and model roots as two-slot arrays, where GetModelAnchors reads
 * slot 1 for the enemy side and slot 0 otherwise.
 */
using UnityEngine;

public class BattleModelRoot : MonoBehaviour
{
    [SerializeField]
    private Transform[] model_anchors_ = new Transform[2];

    [SerializeField]
    private Transform[] model_roots_ = new Transform[2];

    public EnemySize enemy_size;

    [SerializeField]
    public BattlRootParams root_param_;

    public Transform[] model_roots
    {
        get { return model_roots_; }
    }

    public Transform GetModelAnchors( bool enemy )
    {
        return model_anchors_[enemy ? 1 : 0];
    }

    public void SetModelRoot( int index, Vector3 local_euler )
    {
        model_roots_[index].localEulerAngles = local_euler;
    }

    public void LoadRootParam()
    {
        
    }
}
