/*
 * Places a special offer prefab into this UI slot. Init instantiates it the first time only and
 * parents it to this RectTransform. It then copies the slot's size, anchors, offsets and pivot and
 * makes the slot's own Image transparent, so only the offer shows. initFlag guards only Init; the
 * context menu entries bypass it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialOfferLoader : MonoBehaviour {
    
    public GameObject specialOfferStoreItemPrefab;
    public GameObject specialOfferItem;

    public Image loaderImageFrame;

    public bool initFlag;

    void Start () {
        Init();
    }

    public void Init()
    {
        // Start also calls Init, so an earlier call from elsewhere does not create a second copy.
        if (!initFlag)
        {
            ShowSpecialOffer();
            initFlag = true;
        }
    }

    [ContextMenu("ShowSpecialOffer")]
    public void ShowSpecialOffer()
    {
        specialOfferItem = (GameObject)GameObject.Instantiate(specialOfferStoreItemPrefab);

        RectTransform itemRectTransform = specialOfferItem.GetComponent<RectTransform>();
        RectTransform loaderRectTransform = gameObject.GetComponent<RectTransform>();

        CopyRectTransformValues(ref itemRectTransform, ref loaderRectTransform);

        HideLoaderFrame();
    }

    [ContextMenu("HideLoaderFrame")]
    public void HideLoaderFrame()
    {
        // Falls back to an Image on this object when none was assigned; if there is none, nothing
        // changes.
        if (loaderImageFrame == null)
        {
            loaderImageFrame = gameObject.GetComponent<Image>();
        }

        if (loaderImageFrame != null)
        { 
            loaderImageFrame.color = new Color(loaderImageFrame.color.r,loaderImageFrame.color.g,loaderImageFrame.color.b,0f);
        }
    }

    private void CopyRectTransformValues(ref RectTransform targetRectTransform, ref RectTransform sourceRectTransform)
    {
        // Parenting comes first so the anchor, offset and position values set after it are
        // relative to the slot.
        targetRectTransform.parent = sourceRectTransform;

        targetRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, sourceRectTransform.rect.width);
        targetRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,  sourceRectTransform.rect.height);  //Height

        targetRectTransform.anchoredPosition = sourceRectTransform.anchoredPosition;
        targetRectTransform.anchorMax = sourceRectTransform.anchorMax;
        targetRectTransform.anchorMin = sourceRectTransform.anchorMin;
        targetRectTransform.offsetMax = sourceRectTransform.offsetMax;
        targetRectTransform.offsetMin = sourceRectTransform.offsetMin;
        targetRectTransform.pivot = sourceRectTransform.pivot;

        // Reparenting through parent keeps world placement, so local position, rotation and scale
        // are forced back to identity values last.
        targetRectTransform.localPosition = Vector3.zero;
        targetRectTransform.localRotation = Quaternion.identity;
        targetRectTransform.localScale = Vector3.one;

    }
}
