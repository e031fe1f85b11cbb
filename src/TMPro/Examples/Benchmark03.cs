/*
 * Start spawns NumberOfNPC objects at the world origin, each showing a yellow "@" at font size 96.
 * It uses TextMeshPro when SpawnType is 0 and a legacy TextMesh for any other value.
 */
using UnityEngine;


namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType = 0; // TMP = 0
        public Font TheFont;
        public int NumberOfNPC = 12;


        void Awake()
        {

        }


        // Start is called before the first frame update
        void Start()
        {
            //Here we instantiate the Old Text-Mesh and Text-Mesh Pro objects.
            for (int i = 0; i < NumberOfNPC; i++)
            {
                // Any value other than 0 takes the TextMesh branch, which reads TheFont, so that
                // field must be assigned in that case.
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMeshPro textMeshPro = go.AddComponent<TextMeshPro>();
                    textMeshPro.alignment = TextAlignmentOptions.Center;
                    textMeshPro.fontSize = 96;
                    textMeshPro.text = "@";
                    textMeshPro.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMesh textMesh = go.AddComponent<TextMesh>();
                    // The legacy renderer draws with the font's own material, so sharedMaterial is
                    // set to it along with the font.
                    textMesh.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    textMesh.font = TheFont;
                    textMesh.anchor = TextAnchor.MiddleCenter;
                    textMesh.fontSize = 96;
                    textMesh.color = new Color32(255, 255, 0, 255);
                    textMesh.text = "@";
                }
            }



        }
    }

}
