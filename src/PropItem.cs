/*
 * UI cell for one prop. refresh copies the PropInfo's icon, count, name, description and price
 * into whichever widgets are assigned. Pressing shows the tip node only for real props. Dragging
 * moves the icon with the pointer and turns it red past 1.5 icon widths, and releasing past that
 * point calls throwAway. canThrow always returns false here, so dragging does nothing unless a
 * subclass overrides it.
 */
using UnityEngine;

public class PropItem : MonoBehaviour
{
    public PropInfo propInfo;
    public UISprite propIcon;
    public UILabel cntLabel;
    public UILabel priceLabel;
    public UILabel nameLabel;
    public UILabel descriptionLabel;
    public GameObject tipNode;

    protected Vector2 dragOffset;
    protected float dragThrowThreashold;

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {

    }

    public virtual void refresh()
    {
        if (null == propInfo)
        {
            return;
        }
        this.refreshPropIcon();
        this.refreshCntLabel();
        this.refreshNameLabel();
        this.refreshDescriptionLabel();
        this.refreshPriceLabel();

        // A propId of 0 marks an empty slot. Its count label is blanked and its tip is hidden.
        if (0 == propInfo.propId && null != tipNode)
        {
            tipNode.SetActive(false);
        }
    }

    protected virtual void refreshPropIcon()
    {
        if (null != propIcon)
        {
            propIcon.spriteName = propInfo.iconName;
        }
    }

    protected virtual void refreshCntLabel()
    {
        if (null != cntLabel)
        {
            if (null == propInfo || 0 == propInfo.propId)
            {
                cntLabel.text = string.Empty;
            }
            else
            {
                cntLabel.text = propInfo.cnt.ToString();
            }
        }
    }

    protected virtual void refreshNameLabel()
    {
        if (null != nameLabel)
        {
            nameLabel.text = propInfo.name;
        }
    }

    protected virtual void refreshDescriptionLabel()
    {
        if (null != descriptionLabel)
        {
            descriptionLabel.text = propInfo.description;
        }
    }

    protected virtual void refreshPriceLabel()
    {
        if (null != priceLabel)
        {
            priceLabel.text = propInfo.price.ToString();
        }
    }

    protected virtual void OnPress(bool val)
    {
        if (null != tipNode)
        {
            // Releasing the press hides the tip again, because val is false.
            if (null != this.propInfo && this.propInfo.propId > 0)
            {
                tipNode.SetActive(val);
            }
            else
            {
                tipNode.SetActive(false);
            }
        }
    }

    void OnDragStart()
    {
        if (!this.canThrow())
        {
            return;
        }
        this.dragOffset = Vector2.zero;
        // For example, an icon 80 units wide sets the throw distance to 120 units of total drag.
        this.dragThrowThreashold = this.propIcon.width * 1.5f;
    }

    void OnDrag(Vector2 delta)
    {
        if (!this.canThrow())
        {
            return;
        }
        this.dragOffset += delta;
        this.propIcon.transform.localPosition = new Vector3(this.dragOffset.x, this.dragOffset.y, 0);
        // The distance is measured from where the drag started, as the sum of all deltas, not from
        // the last frame.
        if (this.dragOffset.magnitude > this.dragThrowThreashold)
        {
            this.propIcon.color = Color.red;
        }
        else
        {
            this.propIcon.color = Color.white;
        }
    }

    void OnDragEnd()
    {
        if (!this.canThrow())
        {
            return;
        }
        // The icon snaps back to its slot before the throw check, whether or not the prop is
        // thrown.
        this.propIcon.transform.localPosition = Vector3.zero;
        this.propIcon.color = Color.white;
        if (this.dragOffset.magnitude > this.dragThrowThreashold)
        {
            this.throwAway();
        }
    }

    protected virtual bool canThrow()
    {
        return false;
    }

    protected virtual void throwAway()
    {
    }
}
