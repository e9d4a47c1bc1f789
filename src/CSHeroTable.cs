/*
 * Runs a sideways, draggable strip of hero portraits that settles on one selected cell and tells a
 * CSRolePanel which role to show. Awake records the strip's resting position, and every later cell
 * number is measured from that point. Start lays out the items, sizes the collider and snaps to
 * seq. While a touch drags, OnDrag moves the strip with the pointer and lights the cell under the
 * centre; on release, OnPress calls Drop, which rounds the strip's offset to a cell and tweens
 * there. The offset field maps cells to role indexes, and cells in the first or last offset
 * positions fold back toward the middle.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSHeroTable : MonoBehaviour
{
    /// <summary>
    /// Filled in Start from the child textures. Their order is the cell order that SetColor
    /// indexes.
    /// </summary>
    UITexture[] heros;
    public float cellWidth = 160;
    public float cellHeight = 300;
    public float downScale = 0.4f;
    /// <summary>
    /// Replaced in Start by the number of textures found.
    /// </summary>
    int cellTotal = 6;
    /// <summary>
    /// The selected cell. It is public so CSRolePanel can set it, and SetPosition may shift it by
    /// offset.
    /// </summary>
    public int seq = 3;
    Transform mTrans;
    bool mIsDragging;
    /// <summary>
    /// The world and local positions taken in Awake. This is the rest point, where cell 0 sits at
    /// the centre.
    /// </summary>
    Vector3 mPosition;
    Vector3 mLocalPosition;
    /// <summary>
    /// The depth given to the lit texture so it draws above the others.
    /// </summary>
    public int depth = 5;
    public int offset = 2;
    public CSRolePanel m_RolePanel;
    /// <summary>
    /// The cell last reported during a drag. A new report is made only when the cell under the
    /// centre differs from it.
    /// </summary>
    int mNowIndex;
    /// <summary>
    /// The pointer point taken at press and again at release.
    /// </summary>
    Vector3 mDragStartPosition;
    /// <summary>
    /// The pointer point at the first drag event of a gesture.
    /// </summary>
    Vector3 mDragPosition;
    /// <summary>
    /// The strip's world position at press; drags move it relative to this.
    /// </summary>
    Vector3 mStartPosition;

    void Start()
    {
        UIGrid uiGrid = GetComponent<UIGrid>();
        heros = gameObject.GetComponentsInChildren<UITexture>();
        int i = 0;
        foreach (UITexture item in heros)
        {
            CSHeroItem _Item = item.transform.parent.GetComponent<CSHeroItem>();
            _Item.downScale = downScale;
            _Item.transform.parent = uiGrid.transform;
            // Items start 250 apart, with item number offset at x 0. The grid's Reposition below
            // lays them out again.
            _Item.transform.localPosition = new Vector3((i - offset) * 250, 0, 0);
            i++;
        }
        cellTotal = heros.Length;
        SetPosition(false);
        BoxCollider col = gameObject.GetComponent<BoxCollider>();
        // The box spans every cell and is centred cellWidth*(cellTotal-1)/2 to the right. With 6
        // cells of 160 it is 960 wide and centred at 400, so it runs from -80 to 880.
        col.size = new Vector3(cellWidth * (cellTotal), cellHeight, 1);
        col.center = new Vector3(cellWidth * (cellTotal - 1) * 0.5f, 0, 0);
        uiGrid.Reposition();
    }

    void Awake()
    {
        mTrans = transform;
        mPosition = mTrans.position;
        mLocalPosition = mTrans.localPosition;
    }

    void SetSequence(bool isRight)
    {
        Vector3 pos = mLocalPosition - mTrans.localPosition;
        // This is how far the strip has moved left, in cells. Moving 250 with cellWidth 160 gives
        // 1.56, which rounds to 2.
        seq = (int)Mathf.Round(pos.x / cellWidth);
        if (seq >= cellTotal)
        {
            seq = cellTotal - 1;
        }
        if (seq <= 0)
        {
            seq = 0;
        }
    }

    void SetPosition(bool isMotion)
    {
        // Cells in the first or last offset positions fold back by offset and snap without a
        // tween. With 6 cells and offset 2, cells 0 and 4 become 2, and cells 1 and 5 become 3.
        if (seq < offset)
        {
            seq += offset;
            isMotion = false;
        }
        else if (seq >= cellTotal - offset)
        {
            seq -= offset;
            isMotion = false;
        }
        Vector3 pos = mLocalPosition;
        // The strip sits seq cells left of its rest point, which puts that cell at the centre.
        pos -= new Vector3(seq * cellWidth, 0, 0);
        if (isMotion)
        {
            TweenParms tp = new TweenParms();
            tp.Prop("localPosition", pos);
            tp.Ease(EaseType.Linear);
            HOTween.To(mTrans, 0.1f, tp);
            HOTween.Play();
        }
        else
        {
            mTrans.localPosition = pos;
        }
        SetColor(seq);
        // Cell 2 with offset 2 shows role 1.
        m_RolePanel.ShowRoleData(seq - offset + 1);
    }

    void SetColor(int index)
    {
        foreach (UITexture _Item in heros)
        {
            // Every texture is darkened and given back its item's own depth before the chosen one
            // is lit.
            _Item.color = new Color(0, 0, 0);
            CSHeroItem _HeroItem = _Item.transform.parent.GetComponent<CSHeroItem>();
            _Item.depth = _HeroItem.depth;
        }
        heros[index].color = new Color(1, 1, 1);
        heros[index].depth = depth;
    }

    void Drop()
    {
        if ((mDragPosition - mDragStartPosition).x > 0)
        {
            SetSequence(true);
        }
        else
        {
            SetSequence(false);
        }
        // SetSequence rounds the strip's current offset to a cell, and SetPosition tweens there
        // and reports the role.
        SetPosition(true);
    }

    void OnDrag(Vector2 delta)
    {
        Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
        float dist = 0f;
        // GetPoint with distance 0 returns the ray's origin.
        Vector3 currentPointOnPlane = ray.GetPoint(dist);
        // Only touch IDs -1 and 0 move the strip.
        if (UICamera.currentTouchID == -1 || UICamera.currentTouchID == 0)
        {
            if (mIsDragging == false)
            {
                mIsDragging = true;
                mDragPosition = currentPointOnPlane;
                // The first drag event starts from the selected cell, so nothing is reported until
                // the centre leaves it.
                mNowIndex = seq;
            }
            else
            {
                // The strip's x is its press-time x plus how far the pointer has moved since the
                // press; y and z stay put.
                Vector3 setPosition = mStartPosition - (mDragStartPosition - currentPointOnPlane);
                mTrans.position = new Vector3(setPosition.x, mTrans.position.y, mTrans.position.z);

                // The cell under the centre, measured and clamped as SetSequence does.
                int cellIndex = Mathf.RoundToInt(Mathf.Clamp((mLocalPosition.x - mTrans.localPosition.x) / cellWidth, 0, cellTotal - 1));
                if (mNowIndex == cellIndex)
                {
                    return;
                }
                // The texture lit is the raw cell, but the role shown uses the folded index. With
                // offset 2 and 6 cells, raw cell 1 lights texture 1 and shows role 2.
                SetColor(cellIndex);
                if (cellIndex < offset)
                {
                    cellIndex += offset;
                }
                else if (cellIndex >= cellTotal - offset)
                {
                    cellIndex -= offset;
                }
                mNowIndex = cellIndex;
                m_RolePanel.ShowRoleData(cellIndex - offset + 1);
            }
        }
    }

    void OnPress(bool isPressed)
    {
        // Each press or release ends any drag, so the next OnDrag starts a new gesture.
        mIsDragging = false;
        Collider col = collider;
        if (col != null)
        {
            Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
            float dist = 0f;
            mDragStartPosition = ray.GetPoint(dist);
            mStartPosition = mTrans.position;
            // The pointer point and strip position are taken on both press and release. The
            // collider is off while the touch is held.
            col.enabled = !isPressed;
        }
        if (isPressed == false)
        {
            // Release settles the strip onto a cell.
            Drop();
        }
    }
}
