/*
 * Offsets a transform from a stored local position along one or more axes. The distance is the
 * curve value at BaseAnimation's timer_, blended between start and end. The offset is rotated by
 * the object's local rotation, so it follows the object's own facing. original_coord_ is captured
 * in Awake and again in OnSpawned. UpdateVector turns the selected Axises value into a direction
 * of 0s and 1s.
 */
using UnityEngine;

public class DirectionalMoveAnimation : BaseAnimation , IAxisAnimation , IRangedAnimation
{
    protected Vector3 direction_ = Vector3.zero;
    protected Vector3 original_coord_ = Vector3.zero;

    [SerializeField]
    protected float param_start_ = 1.0f;
    [SerializeField]
    protected float param_end_ = 1.0f;

    [SerializeField]
    protected Axises vector_direction_ = Axises.Y;

    public Axises axis
    {
        get { return this.vector_direction_; }
        // Setting axis also rebuilds direction_ through UpdateVector.
        set { this.UpdateVector(value); }
    }

    public float start
    {
        get { return this.param_start_; }
        set { this.param_start_ = value; }
    }

    public float end
    {
        get { return this.param_end_; }
        set { this.param_end_ = value; }
    }

    public AnimationCurve curve
    {
        get { return this.animation_; }
        set { this.animation_ = value; }
    }

    public Vector3 original_coord
    {
        get { return this.original_coord_; }
        set { this.original_coord_ = value; }
    }

    protected override void Awake()
    {
        base.Awake();

        this.original_coord_ = this.transform.localPosition;
        this.UpdateVector(this.axis);
    }

    private void OnSpawned()
    {
        this.original_coord_ = this.transform.localPosition;
        this.UpdateVector(this.axis);
    }

    protected override void Update()
    {
        base.Update();

        float param = this.getParam(this.timer_);
       
        // Example: an axis containing X and Y with param 2 gives (2, 2, 0) before rotation.
        Vector3 move_vec = this.direction_ * param;
        Vector3 result = this.transform.localRotation * move_vec;
        
        // The position is rebuilt from original_coord_ every frame, so offsets never accumulate.
        this.transform.localPosition = this.original_coord_ + result;
    }

    private float getParam(float in_time)
    {
        return this.param_start_ - this.animation_.Evaluate(in_time) * (this.param_start_ - this.param_end_);
    }

    protected void UpdateVector(Axises axis)
    {
        this.vector_direction_ = axis;

        // Each component is 1 when the axis contains that axis and 0 otherwise, so a combined axis
        // moves the same distance on each.
        var x = !AxisUtility.ContainsAxis(axis, Axises.X) ? 0 : 1;
        var y = !AxisUtility.ContainsAxis(axis, Axises.Y) ? 0 : 1;
        var z = !AxisUtility.ContainsAxis(axis, Axises.Z) ? 0 : 1;

        this.direction_ = new Vector3(x, y, z);
    }
}
