/*
 * Turns NGUI's UIWrapContent into a recycled list that maps a fixed pool of child items onto a
 * range of real indices. Real indices equal the base class's internal indices, or their negation
 * when inverse_movement_ is set, and minIndex, maxIndex and ToInternalIndex translate between the
 * two. WrapContent moves children that drift too far from the panel centre by whole pool lengths.
 * It keeps such a move only if the new index is in range or the list loops, and reports items
 * through onInitializeItem with the real index read from each position. JumpTo springs the scroll
 * view toward an index, while WarpTo relays the pool around it and moves there at once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Common.UI
{
    public class EndlessScroll : UIWrapContent
    {
        /// <summary>
        /// Which way RepositionChildren lays out the pool from its start, in real-index terms:
        /// ForMax toward larger indices, ForMin toward smaller ones.
        /// </summary>
        protected enum RepositionDirection
        {
            ForMin, ForMax
        }

        [SerializeField] // 正の値をindex_rangeの大きい方へ移動させる
        bool inverse_movement_ = false;
        [SerializeField]
        bool loop_ = false;
        [SerializeField]
        float spring_strength_ = 1f;
        /// <summary>
        /// Filled in Start; when a UICenterOnChild sits on this object, SortFromMinIndex keeps
        /// hierarchy order instead of sorting by position.
        /// </summary>
        bool has_centeron_child = false;

        public bool inverse_movement
        {
            get { return inverse_movement_; }
            // Toggling keeps the real range unchanged: both bounds are read under the old sign,
            // the flag flips, and they are written back so the base bounds end up negated and
            // swapped. Example: base 0..9 becomes base -9..0, which still reads as real 0..9.
            set
            {
                if (inverse_movement_ == value) return;
                int min = minIndex;
                int max = maxIndex;
                inverse_movement_ = value;
                minIndex = min;
                maxIndex = max;
            }
        }

        public new int minIndex
        {
            // Real minimum: the base minimum normally, or the negated base maximum when inverted.
            get { return inverse_movement_ ? -base.maxIndex : base.minIndex; }
            set
            {
                // The follow-up below runs only in play mode and only when the new minimum is
                // greater than the current one; lowering the minimum just stores the value.
                bool is_range_extended = value > minIndex;
                if (inverse_movement_)
                {
                    base.maxIndex = -value;
                }
                else
                {
                    base.minIndex = value;
                }
                if (is_range_extended && Application.isPlaying)
                {
                    RepositionChildrenIfNeed();
                    // After relaying children that sit outside the range, the view springs to the
                    // minimum if its position is past the limit paired with the minimum end: the
                    // upper limit normally, the lower one when inverted.
                    bool is_viewing_out_of_range = inverse_movement_ ? IsBelowOfRange(mScroll.transform.localPosition) : IsAboveOfRange(mScroll.transform.localPosition);
                    if (is_viewing_out_of_range) JumpTo(minIndex);
                }
            }
        }
        
        public new int maxIndex
        {
            get { return inverse_movement_ ? -base.minIndex : base.maxIndex; }
            set
            {
                // Mirror of minIndex: the follow-up runs only when the new maximum is smaller than
                // the current one, checks the opposite limit and springs to the maximum.
                bool is_range_extended = value < maxIndex;
                if (inverse_movement_)
                {
                    base.minIndex = -value;
                }
                else
                {
                    base.maxIndex = value;
                }
                if (is_range_extended && Application.isPlaying)
                {
                    RepositionChildrenIfNeed();
                    bool is_viewing_out_of_range = inverse_movement_ ? IsAboveOfRange(mScroll.transform.localPosition) : IsBelowOfRange(mScroll.transform.localPosition);
                    if (is_viewing_out_of_range) JumpTo(maxIndex);
                }
            }
        }

        public bool loop { get { return loop_; } }
        /// <summary>
        /// Builds a new list from mChildren, so changing the returned list does not reorder the
        /// pool.
        /// </summary>
        public List<Transform> children_objects { get { return new List<Transform>(mChildren); } }

        protected override void Start()
        {
            base.Start();
            has_centeron_child = (GetComponent<UICenterOnChild>() != null);
        }

        public override void WrapContent()
        {
            // Passes false, so children that do not move are refreshed only on the first pass.
            WrapContent(false);
        }

        public virtual void WrapContent(bool force_update)
        {
            // extents is half the length of the whole pool and range is its full length; with
            // itemSize 100 and 5 children, extents is 250 and range is 500.
            float extents = itemSize * mChildren.Count * 0.5f;
            float range = extents * 2f;
            // The panel corners are brought into this transform's space so they can be compared
            // with child positions; corners 0 and 2 are opposite, so their midpoint is the visible
            // centre.
            Vector3[] corners = mPanel.worldCorners;

            for (int i = 0; i < 4; ++i)
            {
                Vector3 v = corners[i];
                v = mTrans.InverseTransformPoint(v);
                corners[i] = v;
            }

            Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
            bool allWithinRange = true;
            // The axis accessors are chosen once, so the loop below works on x for horizontal
            // lists and on y for vertical ones.
            System.Func<Vector3, float> get_axis;
            System.Func<Vector3, float, Vector3> system_set_axis;
            if (mHorizontal)
            {
                get_axis = (vec) => { return vec.x; };
                system_set_axis = (vec, value) => { return new Vector3(value, vec.y, vec.z); };
            }
            else
            {
                get_axis = (vec) => { return vec.y; };
                system_set_axis = (vec, value) => { return new Vector3(vec.x, value, vec.z); };
            }

            // Culling band: the visible span widened by one item on each side.
            float low = get_axis(corners[0]) - itemSize;
            float high = get_axis(corners[2]) + itemSize;

            for (int i = 0, imax = mChildren.Count; i < imax; ++i)
            {
                Transform t = mChildren[i];
                float distance = get_axis(t.localPosition) - get_axis(center);

                // A child more than extents from the centre is shifted by whole pool lengths until
                // it is within extents; with extents 250 and range 500, a child 300 below the
                // centre moves up 500 and ends up 200 above it.
                if (Mathf.Abs(distance) > Mathf.Abs(extents))
                {
                    Vector3 localPosition;
                    if (distance < -extents)
                    {
                        localPosition = system_set_axis(t.localPosition, get_axis(t.localPosition) + range);
                        while (get_axis(localPosition) - get_axis(center) < -extents)
                        {
                            localPosition = system_set_axis(localPosition, get_axis(localPosition) + range);
                        }
                    }
                    else
                    {
                        localPosition = system_set_axis(t.localPosition, get_axis(t.localPosition) - range);
                        while (get_axis(localPosition) - get_axis(center) > extents)
                        {
                            localPosition = system_set_axis(localPosition, get_axis(localPosition) - range);
                        }
                    }

                    distance = get_axis(localPosition) - get_axis(center);

                    int real_index = RealIndexOfRange(localPosition);
                    // The move is kept only when looping or when the index at the new spot lies
                    // inside the range; otherwise the child stays put and allWithinRange becomes
                    // false.
                    if (loop_ || ((minIndex <= real_index) && (real_index <= maxIndex)))
                    {
                        // Position is assigned before UpdateItem because UpdateItem reads the real
                        // index from it.
                        t.localPosition = localPosition;
                        UpdateItem(t, i);
                    }
                    else
                    {
                        allWithinRange = false;
                    }
                }
                else if (mFirstTime || force_update)
                {
                    // Children that did not move are re-reported only on the first wrap or when
                    // forced.
                    UpdateItem(t, i);
                }

                if (cullContent)
                {
                    // The distance is moved into clip space by adding the clip offset and
                    // subtracting this transform's own offset before it is tested against the
                    // band.
                    distance += get_axis(mPanel.clipOffset) - get_axis(mTrans.localPosition);
                    // A child that is currently pressed keeps its active state.
                    if (!UICamera.IsPressed(t.gameObject))
                    {
                        NGUITools.SetActive(t.gameObject, (distance > low && distance < high), false);
                    }
                }
            }

            // The scroll view is held within the panel only when some child could not wrap because
            // its index fell outside the range; InvalidateBounds makes it recompute its bounds
            // after the moves.
            mScroll.restrictWithinPanel = !allWithinRange;
            mScroll.InvalidateBounds();
        }

        public void ForceUpdateItem()
        {
            // Re-reports every child at its current position without moving any of them.
            for (int i = 0; i < mChildren.Count; ++i)
            {
                UpdateItem(mChildren[i], i);
            }
        }

        public void SortFromMinIndex()
        {
            // Rebuilds the pool from this transform's direct children, sorts it by position unless
            // a UICenterOnChild is present, then lays it out consecutively from the real minimum
            // upward.
            mChildren.Clear();
            foreach (Transform child in transform)
            {
                mChildren.Add(child);
            }
            if (!has_centeron_child)
            {
                if (mHorizontal)
                {
                    mChildren.Sort(UIGrid.SortHorizontal);
                }
                else
                {
                    mChildren.Sort(UIGrid.SortVertical);
                }
            }
            RepositionChildren(ToInternalIndex(minIndex), RepositionDirection.ForMax);
        }

        new public UIScrollView mScroll {
            get
            {
                // The scroll view is resolved through CacheScrollView on first use, when nothing
                // has been cached yet.
                if (bvc == null) CacheScrollView();
                return bvc;
            }
            protected set { bvc = value; }
        }

        /// <summary>
        /// Count of real indices with both ends included: 0..9 gives 10.
        /// </summary>
        protected int index_range_ { get { return maxIndex - minIndex + 1; } }

        public int RealIndexOfRange(Vector3 item_coord)
        {
            var real_index = RealIndexOf(item_coord);
            // In loop mode an index past either end is folded back by the range length; with range
            // 0..9, 12 becomes 0 + 12 % 10 = 2 and -3 becomes 9 - 12 % 10 = 7. The range must hold
            // at least one index, since its length is the divisor.
            if (loop_)
            {
                if (real_index < minIndex)
                {
                    real_index = maxIndex - ((maxIndex - real_index) % index_range_);
                }
                else if (real_index > maxIndex)
                {
                    real_index = minIndex + ((real_index - minIndex) % index_range_);
                }
            }
            return real_index;
        }

        public int RealIndexOf(Vector3 item_coord)
        {
            // Rounds the coordinate on the scroll view's movement axis to the nearest item slot,
            // then negates it when inverted; y -310 with itemSize 100 gives -3, or 3 when
            // inverted.
            int real_index = 
                mScroll.movement == UIScrollView.Movement.Vertical ? Mathf.RoundToInt(item_coord.y / (float)itemSize)
                                                                   : Mathf.RoundToInt(item_coord.x / (float)itemSize);
            if (inverse_movement_)
            {
                real_index *= -1;
            }
            return real_index;
        }

        protected int ToInternalIndex(int real_index)
        {
            // Internal indices are the slots children are actually placed at, in multiples of
            // itemSize; the conversion is its own inverse.
            return inverse_movement_ ? -real_index : real_index;
        }

        protected override void UpdateItem( Transform item, int index)
        {
            if (onInitializeItem != null)
            {
                // The index handed to onInitializeItem comes from the item's current position and
                // is folded into the range when looping, so the item must be placed before this
                // call.
                var real_index = RealIndexOfRange(item.localPosition);
                onInitializeItem(item.gameObject, index, real_index);
            }
        }

        /// <summary>
        /// baseClipRegion holds the panel centre in x/y and its size in z/w; these accessors pick
        /// the component for the list's axis.
        /// </summary>
        float panelCenter { get { return mHorizontal ? mPanel.baseClipRegion.x : mPanel.baseClipRegion.y; } }
        float panelSize { get { return mHorizontal ? mPanel.baseClipRegion.z : mPanel.baseClipRegion.w; } }
        float panelSoftClip { get { return mHorizontal ? mPanel.clipSoftness.x : mPanel.clipSoftness.y; } }
        float widgetSize
        {
            get {
                // The first child's widget bounds stand for the size of every item; with no
                // children the size is 0.
                if (transform.childCount == 0) return 0f;
                var widget = transform.GetChild(0);
                var bounds = NGUIMath.CalculateRelativeWidgetBounds(widget);
                return mHorizontal ? bounds.size.x : bounds.size.y;
            }
        }
        float scrollCoordMin
        {
            get
            {
                // Lowest scroll-view position on the axis, paired with scrollCoordMax. Vertical
                // example with itemSize 100, base range 0..9, panel height 400, item height 100,
                // no softness and centre 0: the minimum is -900 + 200 - 50 = -750 and the maximum
                // is 0 - 200 + 50 = -150.
                return mHorizontal ? itemSize * base.minIndex - panelSize / 2f + widgetSize / 2f + panelSoftClip - panelCenter
                    : itemSize * -base.maxIndex + panelSize / 2f - widgetSize / 2f - panelSoftClip + panelCenter;
            }
        }
        float scrollCoordMax
        {
            get
            {
                return mHorizontal ? itemSize * base.maxIndex + panelSize / 2f - widgetSize / 2f - panelSoftClip - panelCenter
                    : itemSize * -base.minIndex - panelSize / 2f + widgetSize / 2f + panelSoftClip + panelCenter;
            }
        }

        protected bool IsAboveOfRange(Vector3 target_coord)
        {
            float range_max = scrollCoordMax;
            float axis_coord = mHorizontal ? target_coord.x : target_coord.y;
            return (axis_coord > range_max);
        }

        protected bool IsBelowOfRange(Vector3 target_coord)
        {
            float range_min = scrollCoordMin;
            float axis_coord = mHorizontal ? target_coord.x : target_coord.y;
            return (axis_coord < range_min);
        }

        protected bool IsCoordOutOfRange(Vector3 target_coord)
        {
            return (IsAboveOfRange(target_coord) || IsBelowOfRange(target_coord));
        }

        protected Vector3 DistanceFromScrollRestriction(Vector3 target_coord)
        {
            float range_min = scrollCoordMin;
            float range_max = scrollCoordMax;
            float axis_coord = mHorizontal ? target_coord.x : target_coord.y;
            // Signed offset along the axis that brings a position back onto the limit it has
            // passed, and zero inside the limits; with a maximum of -150, a position of -100 gives
            // -50.
            float distance = 0f;
            if (axis_coord > range_max)
            {
                distance = range_max - axis_coord;
            }
            else if (axis_coord < range_min)
            {
                distance = range_min - axis_coord;
            }
            return mHorizontal ? new Vector3(distance, 0f) : new Vector3(0f, distance);
        }

        /// <summary>
        /// True when the scroll view reports no need to move on the list's axis, meaning the
        /// content fits in the panel.
        /// </summary>
        bool not_enough_elements { get { return !(mHorizontal ? mScroll.shouldMoveHorizontally : mScroll.shouldMoveVertically); } }

        protected Vector3 ScrollDestinationVector(int real_index)
        {
            // Bringing the child at internal slot k to the origin needs the view at -k * itemSize,
            // which is -i for real index i normally and +i when inverted; index 3 with itemSize
            // 100 gives -300. Without looping the result is clamped back inside the scroll limits.
            float axis = inverse_movement_ ? real_index * itemSize : -real_index * itemSize;
            var destination = mHorizontal ? new Vector3(axis, 0f) : new Vector3(0f, axis);
            if (! loop_ && IsCoordOutOfRange(destination))
            {
                var distance = DistanceFromScrollRestriction(destination);
                destination = destination + distance;
            }
            return destination;
        }

        public void JumpTo(int real_index)
        {
            // When the content fits, the view springs to the edge matching the content pivot
            // instead of toward an index.
            if (not_enough_elements)
            {
                var origin_on_pivot = OriginCoordByPivot();
                SpringPanel.Begin(mScroll.gameObject, origin_on_pivot, spring_strength_);
                return;
            }
            
            var destination = ScrollDestinationVector(real_index);
            SpringPanel.Begin(mScroll.gameObject, destination, spring_strength_);
        }

        Vector3 OriginCoordByPivot()
        {
            // Edge positions that put an item against the positive or negative side of the clip
            // region, inset by the soft clip; pivots centred on the axis match no case and give
            // zero.
            float to_plus_r_axis = panelCenter + panelSize / 2f - widgetSize / 2f - panelSoftClip;
            float to_minus_l_axis = panelCenter - panelSize / 2f + widgetSize / 2f + panelSoftClip;

            if (mHorizontal)
            {
                switch (mScroll.contentPivot)
                {
                    case UIWidget.Pivot.TopLeft : case UIWidget.Pivot.Left : case UIWidget.Pivot.BottomLeft : return new Vector3(to_minus_l_axis, 0f);
                    case UIWidget.Pivot.TopRight : case UIWidget.Pivot.Right : case UIWidget.Pivot.BottomRight : return new Vector3(to_plus_r_axis, 0f);
                }
            }
            else
            {
                switch (mScroll.contentPivot)
                {
                    case UIWidget.Pivot.TopLeft : case UIWidget.Pivot.Top : case UIWidget.Pivot.TopRight : return new Vector3(0f, to_plus_r_axis);
                    case UIWidget.Pivot.BottomLeft : case UIWidget.Pivot.Bottom : case UIWidget.Pivot.BottomRight : return new Vector3(0f, to_minus_l_axis);
                }
            }

            return Vector3.zero;
        }

        public void WarpTo(int real_index)
        {
            if (not_enough_elements)
            {
                // When the content fits, the view is reset instead of moved.
                mScroll.ResetPosition();
                return;
            }

            Vector3 destination = ScrollDestinationVector(real_index);

            // A running SpringPanel is retargeted to the same destination so that it does not keep
            // pulling toward its old target.
            var spring_panel = mScroll.gameObject.GetComponent<SpringPanel>();
            if (spring_panel != null && spring_panel.enabled )
            {
                SpringPanel.Begin(mScroll.gameObject, destination, spring_strength_);
            }

            if (! loop_)
            {
                // The pool is centred on the index but kept inside the ends: if it would start
                // below the minimum it runs upward from the minimum, otherwise it runs downward
                // from end_index capped at the maximum. With 5 children and range 0..20, index 1
                // gives 0..4, and index 10 gives 13 down to 9.
                int start_index = real_index - mChildren.Count / 2;
                int end_index = real_index + mChildren.Count / 2 + mChildren.Count % 2; // 子の数が奇数なら中央が偏るのを防ぐ
                if (start_index < minIndex)
                {
                    RepositionChildren(ToInternalIndex(System.Math.Max(start_index, minIndex)), RepositionDirection.ForMax);
                }
                else
                {
                    RepositionChildren(ToInternalIndex(System.Math.Min(end_index, maxIndex)), RepositionDirection.ForMin);
                }
            }
            else
            {
                // Looping lays the pool upward from half its size before the index, without
                // clamping.
                int start_index = real_index - mChildren.Count / 2;
                RepositionChildren(ToInternalIndex(start_index), RepositionDirection.ForMax);
            }

            // The scroll view is then shifted straight to the destination with no animation.
            mScroll.MoveRelative(destination - mScroll.transform.localPosition);
        }

        protected void RepositionChildrenIfNeed()
        {
            // Only non-looping lists need this; at the first child found outside the range, the
            // whole pool is relaid from the edge it crossed.
            if(loop_) return;
            
            foreach (Transform el in mChildren)
            {
                int real_index = RealIndexOfRange(el.localPosition);
                if (real_index < minIndex)
                {
                    RepositionChildren(ToInternalIndex(minIndex), RepositionDirection.ForMax);
                    break;
                }
                else if (real_index > maxIndex)
                {
                    RepositionChildren(ToInternalIndex(maxIndex), RepositionDirection.ForMin);
                    break;
                }
            }
        }

        protected void RepositionChildren(int internal_start_index, RepositionDirection toward)
        {
            // The step is +1 per child toward the maximum and -1 toward the minimum, flipped when
            // inverted because internal indices are negated real ones; inverted, real start 2 is
            // internal -2, and ForMax places children at -2, -3, -4, which are real 2, 3, 4.
            int to = (toward == RepositionDirection.ForMax) ? 1 : -1;
            if (inverse_movement_) to = -to;
            for (int i = 0; i < mChildren.Count; ++i)
            {
                int target_index = internal_start_index + (i * to);
                // Only the list axis is set and the other coordinates become zero; position comes
                // before UpdateItem so the reported index matches.
                mChildren[i].localPosition = mHorizontal ? new Vector3(itemSize * target_index, 0f) : new Vector3(0f, itemSize * target_index);
                UpdateItem(mChildren[i], i);
            }
        }
    }
}
