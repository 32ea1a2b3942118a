/*
 * Shows a vertically scrolling list of text rows inside the Position box, each row a GUIText
 * paired with a GUITexture highlight. Rows stack downward from posCur one line height apart.
 * Dragging with the left mouse button moves every text and highlight together and hides those
 * outside the box. Releasing over a visible row after under 3 pixels of drag selects it, shows its
 * highlight, clears the previous one and stores its text in selString. The lists elements,
 * helements, slist and tlist hold one entry per row at the same index, and AddItem, RemoveItem and
 * Clear keep them in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class TScroller : MonoBehaviour
{
    /// <summary>
    /// When true, clicks select nothing, and while dragging, highlights of rows inside the box show
    /// whether or not the row is selected.
    /// </summary>
    public bool StateMode = false;
    public float lineSpace = 0f;
    /// <summary>
    /// Index into ColorStates for the highlight texture; it must be below the number of colours.
    /// </summary>
    public int SelectedState = 0;
    public Font font;
    public Rect Position;
    public List<int> ToggleStates;
    public List<string> slist;
    public List<Color> ColorStates;
   
    float elMaxHeight;
    float noofElement;
    List<bool> tlist;
    List<int> stlist;
    List<Texture2D> StateTextures;
    List<GameObject> elements;
    List<GameObject> helements;
    string FindElement;
    Vector3 preMouse;
    float  upCum;
    /// <summary>
    /// Screen position for the next row's text; AddItem moves it down one row and RemoveItem moves
    /// it up one.
    /// </summary>
    Vector2 posCur = Vector2.zero;
    int  preSelection = -1;
    /// <summary>
    /// Static, so shared by every TScroller; Clear leaves it unchanged.
    /// </summary>
    static public string selString = string.Empty;
    int prei = -1;

    /// <summary>
    /// InitReference must run first: FPlaceTexture reads Position, and Clear needs the lists.
    /// </summary>
    void Awake()
    {
        InitReference();
        FPlaceTexture("DownButton", Position.height);
        FPlaceTexture("UpButton", 0);
        Clear();
    }

    void InitReference()
    {
        elements = new List<GameObject>();
        helements = new List<GameObject>();
        slist = new List<string>();
        tlist = new List<bool>();
        stlist = new List<int>();
       
        StateTextures = new List<Texture2D>();
        foreach (Color col in ColorStates)
        {
            StateTextures.Add(GetColorTexture(col));
        }
        
      
        // A throwaway GUIText measures the height of one line in this font.
        GameObject t = new GameObject("TElement", new System.Type[] { typeof(GUIText) });
        t.guiText.font = this.font;
        t.guiText.text = "Test";
        Rect os = t.guiText.GetScreenRect();
        Destroy(t);


        elMaxHeight = os.height;
        // For example a 100 px box with 22 px rows gives round(4.55) = 5 rows and a height of 110.
        noofElement = Mathf.Round(Position.height / elMaxHeight);
        Position.height = noofElement * elMaxHeight;

        Position.x = Screen.width / 2 - Position.width / 2;
        // The transform's y is read as a fraction from the bottom, while GUI y runs from the top,
        // so y = 0.8 on a 600 px screen gives 120.
        Position.y = (1 - transform.position.y) * Screen.height;

        // The first row sits 30 px below the box's top, in GUIText coordinates that run up from
        // the bottom.
        posCur = new Vector2(Position.x, Screen.height - Position.y - 30);
    }


    Texture2D GetColorTexture(Color col)
    {
        Texture2D tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
        Color[] cols = new Color[4] { col, col, col, col };
        tex.SetPixels(cols);
        tex.Apply();
        return tex;
    }

    /// <summary>
    /// Shifts the named child down by this object's y and lays its texture across the box width,
    /// offset pixels below the first row, so DownButton sits at the bottom and UpButton at the top.
    /// </summary>
    void FPlaceTexture(string oName, float offset)
    {
        Transform dwn = transform.FindChild(oName);
        dwn.Translate(0, -transform.position.y, 0);
        GUITexture gTex = dwn.guiTexture;
        Rect r = gTex.pixelInset;
        r.x = Position.x;       
        r.y = Screen.height - Position.y - 30- offset;
        r.width = Position.width;

        gTex.pixelInset = r;

    }


    void Start()
    {
    }

    public void SetXtoZero()
    {
        for (int i = 0; i < elements.Count; i++)
        {
            Vector3 px = elements[i].transform.position;
            px.x = 0;
            elements[i].transform.position = px;

        }
    }

    public void Clear()
    {
        // The rows and their highlights are destroyed, so every list starts empty and aligned.
        posCur = new Vector2(Position.x, Screen.height - Position.y - 30);
        for (int i = 0; i < elements.Count; i++)
        {
            Destroy(elements[i]);
            Destroy(helements[i]);
        }
        elements.Clear();
        helements.Clear();
        slist.Clear();
        tlist.Clear();
        stlist.Clear();
        preSelection = -1;
    }

    public void AddItem(string iTem)
    {
        GameObject goEl = new GameObject("TElement", new System.Type[] { typeof(GUIText) });
        goEl.transform.position = new Vector3(0, 0, 5);
        goEl.transform.parent = transform;
        goEl.transform.position = new Vector3(0, 0, 5);
        goEl.guiText.font = this.font;
        goEl.guiText.text = iTem;
        goEl.guiText.pixelOffset = new Vector2(posCur.x, posCur.y);
        posCur.y -= elMaxHeight;

        goEl.guiText.enabled = isInLimit(goEl.guiText);

        GameObject goTE = new GameObject("TElement", new System.Type[] { typeof(GUITexture) });
        goTE.transform.parent = transform;
        goTE.transform.position = new Vector3(0, 0, 4);
        goTE.transform.localScale = new Vector3(0, 0, 1);
        print(SelectedState.ToString());
        goTE.guiTexture.texture = StateTextures[SelectedState];        
        goTE.guiTexture.pixelInset = new Rect(posCur.x, posCur.y, Position.width, elMaxHeight);
        goTE.guiTexture.enabled = StateMode && goEl.guiText.enabled;
        goTE.guiTexture.enabled = false;
        helements.Add(goTE);

        elements.Add(goEl);

        tlist.Add(false);
        slist.Add(iTem);
        
        stlist.Add(0);
    }

    public void AddItems(string[] ls)
    {
        Clear();
        foreach (string cBui in ls)
        {
            AddItem(cBui);
        }
    }

    /// <summary>
    /// Removes the first row with this text. Rows below move up one line and posCur moves back, so
    /// the next AddItem fills the freed slot; an unknown name changes nothing.
    /// </summary>
    public void RemoveItem(string rName)
    {
        int indx = GetIndex(rName);

        if (indx >= 0)
        {
            GameObject dObj = elements[indx];
            GameObject dHObj = helements[indx];

            for (int i = indx + 1; i < elements.Count; i++)
            {
                Vector2 p = elements[i].guiText.pixelOffset;
                p.y += elMaxHeight;
                elements[i].guiText.pixelOffset = p;
                elements[i].guiText.enabled = isInLimit(elements[i].guiText);

                Rect r = helements[i].guiTexture.pixelInset;
                r.y += elMaxHeight;
                helements[i].guiTexture.pixelInset = r;
                helements[i].guiTexture.enabled = elements[i].guiText.enabled && tlist[i];
            }

            posCur.y += elMaxHeight;

            elements.RemoveAt(indx);
            helements.RemoveAt(indx);
            tlist.RemoveAt(indx);
            slist.RemoveAt(indx);

            // The selection follows its row up, or ends with it.
            if (preSelection == indx)
                preSelection = -1;
            else if (preSelection > indx)
                preSelection--;

            Destroy(dObj);
            Destroy(dHObj);
        }
        RefreshPosition();
    }

    /// <summary>
    /// Linear search for the first row with exactly this text, -1 if none.
    /// </summary>
    int GetIndex(string sName)
    {
        int reti = -1;
        for (int i = 0; i < slist.Count; i++)
        {                      
            if (slist[i] == sName)
            {
                reti = i;
                break;
            }            
        }
        return reti;              
    }


    void RefreshPosition()
    {
    }

    /// <summary>
    /// Strictly inside the box: with a 600 px screen, Position.y 120 and height 110, y must lie
    /// between 370 and 480.
    /// </summary>
    bool isInLimit(GUIText gText)
    {
        float upSide = Screen.height - Position.y;
        float downSide = upSide - Position.height;
        return gText.pixelOffset.y < upSide && gText.pixelOffset.y > downSide;
    }

    void Update()
    {
        // Move_Select reads elements[0], so an empty list must not reach it.
        if (elements.Count <= 0)
            return;

        Move_Select();
    }

    void Move_Select()
    {
        bool bDown = Input.GetMouseButtonDown(0);
        bool bUp = Input.GetMouseButtonUp(0);
        bool bMove = Input.GetMouseButton(0);

        bool mOn = false;
        float mV = 0;
        if (bDown)
        {
            upCum = 0;
            preMouse = Input.mousePosition;
        }
         
        if (bMove)
        {
            mV = Input.mousePosition.y - preMouse.y;
            preMouse = Input.mousePosition;

            float upSide = Screen.height - Position.y-30;
            float downSide = upSide - (Position.height - 2*elMaxHeight);
                        
            // Scrolling is allowed only while, after this move, the first row stays above upSide
            // and the last below downSide. A list that fits in the box never scrolls, and each end
            // stops at its limit.
            bool transOn = elements[0].guiText.pixelOffset.y + mV > upSide && elements[elements.Count - 1].guiText.pixelOffset.y + mV < downSide;
            // Summed even when scrolling is blocked, so any movement of 3 px or more turns the
            // release into a drag.
            upCum += mV;
            if (transOn)
            {
                mOn = true;
            }

        }

        for (int i = 0; i < elements.Count; i++)
        {
            GameObject goText = elements[i];
            GameObject goHelper = helements[i];
            bool onfnt = goText.guiText.HitTest(Input.mousePosition) || goHelper.guiTexture.HitTest(Input.mousePosition);
            bool inLimit = isInLimit(goText.guiText);



            if (bUp)
            {
                if (onfnt)
                   if (inLimit)
                   {

                        if ( StateMode)
                        {
                        }
                        else
                        {

                        // Under 3 px of total drag counts as a click; more is treated as
                        // scrolling.
                        if (Mathf.Abs(upCum) < 3)
                        {
                            tlist[i] = true;                            
                            goHelper.guiTexture.texture = StateTextures[SelectedState];
                            
                            goHelper.guiTexture.enabled = tlist[i];

                            selString = slist[i];

                            // Only one row stays selected: the previous highlight is cleared
                            // unless the same row was clicked again.
                            if (preSelection != -1 && i != preSelection)
                            {
                                tlist[preSelection] = false;
                                helements[preSelection].guiTexture.enabled = false;
                            }

                            preSelection = i;

                        }
                        }
                    }
            }

            if (bMove)
            {
                if (mOn)
                {
                    Rect r = goHelper.guiTexture.pixelInset;
                    r.y += mV;
                    goHelper.guiTexture.pixelInset = r;

                    Vector2 p = goText.guiText.pixelOffset;
                    p.y += mV;
                    goText.guiText.pixelOffset = p;

                    inLimit = isInLimit(goText.guiText);
                    goText.guiText.enabled = inLimit;
                    // Shows the highlight for a visible row when StateMode is on or the row is
                    // selected.
                    goHelper.guiTexture.enabled = inLimit && (StateMode ? StateMode : tlist[i]);

                }

            }
        }
    }

}
