using UnityEngine;

public class SlotController : MonoBehaviour
{

    public SpriteRenderer srenderer; //Symbol
    public SpriteRenderer blockRenderer;  //Block
	
    
    public SlotId slotId; //Enum id for this symbol

    public int row; // Row indexs
    public int col; // Column indexs
    float blockAlpha;

    // Use this for initialization
    void Awake()
    {
        if (null == srenderer)
        {
            srenderer = gameObject.GetComponentInChildren<SpriteRenderer>(); //renderer
        }
        // -1 until a row and column are assigned.
        row = -1;
        col = -1;
    }

    void Start()
    {

    }

    //show Block
    public void ShowBlock()
    {
        
        blockRenderer.enabled = true;
        // The next Update overwrites this with blockAlpha, so the blink resumes from its last
        // value.
        blockRenderer.color = Color.white;
    }

    //Hide Block
    public void HideBlock()
    {
        
        blockRenderer.enabled = false;
    }


    //set slot id
    public void SetSlotId(Sprite sprite, SlotId currentId)
    {
        srenderer.sprite = sprite;
      slotId = currentId;
    }

    // Update is called once per frame
    void Update()
    {
        if (blockRenderer.enabled)
        {
            // The alpha climbs 3 per second and wraps to 0 once above 1, so one fade-in lasts
            // about a third of a second. For example, at 60 fps it rises about 0.05 per frame.
            blockAlpha += Time.deltaTime*3;
            if (blockAlpha > 1)
            {
                blockAlpha = 0;
            }
            blockRenderer.color = new Color(1, 1, 1, blockAlpha);
        }
    }
}
