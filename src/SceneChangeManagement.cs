using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChangeManagement : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Scene names must match the build settings entries.
    /// </summary>
    public void GameStart()
    {
        SceneManager.LoadScene("MainGameScene");
    }
    public void TurnTitle()
    {
        SceneManager.LoadScene("Title");
    }
    public void EndScene()
    {
        SceneManager.LoadScene("EndScene");
    }
}
