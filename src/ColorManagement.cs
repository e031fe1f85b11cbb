/*
 * Maps a numeric color mode to a Unity Color for callers; the only state it keeps is the last
 * color returned.
 */
using UnityEngine;

public class ColorManagement : MonoBehaviour
{

    /// <summary>
    /// Keeps the previous result, so a mode outside 0 to 9 returns the last color produced, or the
    /// default Color with every channel zero if none was set yet.
    /// </summary>
    Color useColor;
    

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public Color ColorReturn(int colorMode)
    {
        // Modes 5 and 6 use alpha 0.5; every other case uses the three-argument constructor, which
        // sets alpha to 1.
        switch (colorMode)
        {
            case 0://White
                useColor = new Color(1f, 1f, 1f);
                break;

            case 1://Blue
                useColor = new Color(0f, 0.94f, 1f);
                break;

            case 2://Red
                useColor = new Color(1f, 0.317f, 0.366f);
                break;

            case 3://Violet
                useColor = new Color(0.56f, 0.7f, 1f);
                break;

            case 4://Yellow
                useColor = new Color(1f, 0.97f, 0f);
                break;

            case 5://Pink
                useColor = new Color(0.96f, 0.6f, 1f,0.5f);
                break;


            case 6://Cyan
                useColor = new Color(0.12f, 0.72f, 0.75f,0.5f);
                break;

            case 7://Gray
                useColor = new Color(0.73f, 0.73f, 0.73f);
                break;

            case 8://DarkGray
                useColor = new Color(0.2f, 0.2f, 0.2f);
                break;

            case 9://Green
                useColor = new Color(0f, 1f, 0f);
                break;
        }
        return useColor;
    }

}
