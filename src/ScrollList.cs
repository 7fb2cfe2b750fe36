using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A column of elements shown in the box of its collider, scrolled by dragging the box up and
/// down. The element at the box's centre is the current one; a drag settles on the nearest.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class ScrollList : TouchSurface
{
    /// <summary>
    /// Distance between the centres of two elements.
    /// </summary>
    public float elementSpacing = 2f;
    /// <summary>
    /// Speed of an animated move to an element, in units a second.
    /// </summary>
    public float scrollSpeed = 20f;

    private BoxCollider boxCol;
    private Transform content;
    private readonly List<Transform> elements = new List<Transform>();
    private float targetOffset;
    private bool scrolling;

    public BoxCollider BoxCol
    {
        get
        {
            if (boxCol == null)
            {
                boxCol = GetComponent<BoxCollider>();
            }
            return boxCol;
        }
    }

    /// <summary>
    /// The elements' parent; its height above the box's centre is how far the list is scrolled.
    /// </summary>
    private Transform Content
    {
        get
        {
            if (content == null)
            {
                content = new GameObject("Content").transform;
                content.SetParent(transform, false);
                content.localPosition = BoxCol.center;
            }
            return content;
        }
    }

    private float Offset
    {
        get { return Content.localPosition.y - BoxCol.center.y; }
        set { Content.localPosition = BoxCol.center + Vector3.up * value; }
    }

    /// <summary>
    /// Puts the element below the last one.
    /// </summary>
    public void AddElement(GameObject element)
    {
        element.transform.SetParent(Content, false);
        element.transform.localPosition = Vector3.down * (elements.Count * elementSpacing);
        elements.Add(element.transform);
    }

    /// <summary>
    /// Forgets the elements; whoever added them destroys them.
    /// </summary>
    public void Clear()
    {
        elements.Clear();
    }

    /// <summary>
    /// The element nearest the box's centre, or -1 when the list is empty.
    /// </summary>
    public int CalculateCurrentElement()
    {
        if (elements.Count == 0)
        {
            return -1;
        }
        return Mathf.Clamp(Mathf.RoundToInt(Offset / elementSpacing), 0, elements.Count - 1);
    }

    /// <summary>
    /// Brings the element to the box's centre, at once or moving there. An index outside the list
    /// goes to its nearest end.
    /// </summary>
    public void SetCurrentElement(int index, bool animate)
    {
        targetOffset = Mathf.Clamp(index, 0, Mathf.Max(0, elements.Count - 1)) * elementSpacing;
        scrolling = animate;
        if (!animate)
        {
            Offset = targetOffset;
        }
    }

    void Update()
    {
        if (scrolling)
        {
            float offset = Mathf.MoveTowards(Offset, targetOffset, scrollSpeed * Time.deltaTime);
            Offset = offset;
            scrolling = offset != targetOffset;
        }
    }

    public override void HandleColliderBeginMove(ObserverTouch touch)
    {
        scrolling = false;
    }

    public override void HandleColliderMoving(ObserverTouch touch)
    {
        Offset += touch.deltaWorldPosition.y;
    }

    public override void HandleColliderEndMove(ObserverTouch touch)
    {
        SetCurrentElement(CalculateCurrentElement(), true);
    }
}
