/*
 * Drives an Image's alpha by flashingMode: 0 keeps it clear, 3 holds 0.7, and 1 and 2 raise and
 * lower it by speed per second, bouncing between them at 0 and 0.8. The color comes from the
 * current dimension.
 */
using UnityEngine;

public class UiFlashing : MonoBehaviour
{
    [SerializeField] private int flashingMode;
    [SerializeField] private float speed = 2f;
    //1が上行く
    //2下行く
    private UnityEngine.UI.Image myImage;
    private float alpha;
    private DimensionManagement dimensionManagement;
    // Start is called before the first frame update
    void Start()
    {
        myImage = GetComponent<UnityEngine.UI.Image>();
        dimensionManagement = GameObject.Find("SystemManager").GetComponent<DimensionManagement>();
    }

    // Update is called once per frame
    void Update()
    {
        switch(flashingMode){
            case 0:
            alpha = 0;
            break;
            case 1:
            alpha += speed * Time.deltaTime;
            break;
            case 2:
            alpha -= speed * Time.deltaTime;
            break;
            case 3:
            alpha = 0.7f;
            break;
        }
        // With speed 2 a full sweep from 0 to 0.8 takes 0.4 seconds; modes 0 and 3 never cross
        // these limits, so they stay put.
        if (alpha < 0){
            flashingMode = 1;
        }else if (alpha > 0.8){
            flashingMode = 2;
        }
        // Dimension values other than 0 to 2 keep the previous color.
        switch(dimensionManagement.nowDimensionRef){
            case 0:
            myImage.color = new Color(0, 0, 0, alpha);
            break;
            case 1:
            myImage.color = new Color(0.263f, 0.0000f, 0.3570f, alpha);
            break;
            case 2:
            myImage.color = new Color(0, 0, 0, alpha);
            break;
        }
    }
    public int flashingModeRef{
        get => flashingMode;
        set => flashingMode = value;
    }

}
