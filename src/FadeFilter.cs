/*
 * Drives a two-image screen fade and a fading instruction text on the Title and EndScene scenes,
 * then runs a numbered follow-up action when each pass ends. Start picks the scene path, FadeSetUp
 * and FadeSetUp_Text arm a pass by storing its starting stage and follow-up number, and Update
 * advances each armed pass a little every frame. When a pass finishes, afterMethod dispatches on
 * the stored number, and some of its cases arm the next pass, so the title and ending sequences
 * run as chains of fades. FadeFirstSetup has to run before any image fade, since it looks up the
 * fade images and the scene and music managers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FadeFilter : MonoBehaviour
{
    /****************************************
    //フェードフィルター表示用スクリプト
     * 
     * fadeType
     * 0 = Fadeout
     * 1 = FadeIn
     * 
     * fadeMode
     * 0 = fillAmount_1Image = 0;
     * 1 = fillAmount_2Image = 0;
     * 2 = color->透明度　※デフォルトは0.35fにして'Zボタン'を押したときに浮かび上がらせる感じにアルファ値を低くしている
    *****************************************/
    //タイトルだったら操作説明
    //エンドだったら色味を明るくする

    private bool fadeCheck;                 //フェード中であるか+ メソッドを一回のみ呼び出すためのチェック変数
    /// <summary>
    /// Number handed to afterMethod when a pass ends. Image and text passes share it, so arming one
    /// replaces the follow-up of the other.
    /// </summary>
    private int methodData;                 //フェード後に呼び出すメソッドを指定するための
    /// <summary>
    /// Stage of the image fade: 0 to 2 are the steps handled in Update, and -1 matches no case, so
    /// the pass idles.
    /// </summary>
    private int fadeMode;                   //フェードの動作モードの変数
    private int fadeType;                   //フェードの種類
    /// <summary>
    /// Seconds the text has stayed fully shown in text stage 1; it is set back to 0 whenever that
    /// stage ends.
    /// </summary>
    private float timer;                    //一時的に操作を可能に止める時間の計測をするタイマー
    /// <summary>
    /// Seconds per image fade step. Each fill step takes this long, and the alpha step moves 0.35
    /// of alpha in it; with interval 2, fillAmount rises by 0.5 per second.
    /// </summary>
    [SerializeField]
    private float interval;                 //フェードの感覚を指定するための変数

    //操作説明表示用-----------------
    //タイトルの操作説明用
    [SerializeField]
    private float interval_Text;            //操説の表示開始等の時間を指定しておく変数
    /// <summary>
    /// Seconds text stage 1 holds the text before fading it out; afterMethod case 4 sets it back to
    /// 3.
    /// </summary>
    [SerializeField]
    private float displayTime;              //操説の自動表示の時間を指定する変数
    /// <summary>
    /// One entry is picked at random for the sub text when the button wait starts and a save
    /// exists, so the array needs at least one entry in that case.
    /// </summary>
    [SerializeField]
    private string[] gameStartTexts;        //操説を自動で表示するときに呼び出すテキスト群

    //フェードの性質用変数
    private Text fadeText;
    private Text fadeText_Sub;
    private GameObject fade1;
    private GameObject fade2;
    private Image fade1_Image;
    private Image fade2_Image;
    private SceneChangeManagement sceneChangeManagement;
    private SoundEffectManagement soundEffectManagement;
    private TitleInputManager titleInputManager;
    private BgmManagement bgmManagement;
    private EndManager endManager;          //エンド関連
    private bool textFadeCheck;             //操説表示中であるか
    private int fadeMode_Text;              //操説の表示モード
    private Animator lightAnimator;         //タイトルのライトのアニメ切り替え

    //セーブ関連-------------------
    public bool saveCheck;                  //セーブデータが存在しているか？　タイトルの操説の切り替え等で必要
    /// <summary>
    /// Set by afterMethod case 4; it makes text stage 0 lead into the button wait (stage 3) instead
    /// of the timed hold (stage 1).
    /// </summary>
    private bool buttonWaitCheck;           //操説を自動表示時にボタンの入力待ちをするためのチェック変数　タイトルのみ
    /// <summary>
    /// Set by afterMethod case 6; it lets a Z press at the end of text stage 0 start the closing
    /// fade of the ending.
    /// </summary>
    private bool buttoWaitCheck_End;        //エンド時、末尾にてボタン入力待ちを行うか

    void Awake()
    {

    }

    void Start()
    {
        // Title path: read whether a save exists, look up the text and light objects, then either
        // start the title music and fade at once or show the instruction text first.
        if (SceneManager.GetActiveScene().name == "Title")
        {
            //セーブデータが存在しているか？
            if (PlayerPrefs.HasKey("saveCheck") == true)
            {
                //存在する
                saveCheck = true;
            }
            else
            {
                //存在しない
                saveCheck = false;
            }

            //コンポーネントのれふぁ
            fadeText = GameObject.Find("FadeText").GetComponent<Text>();
            fadeText_Sub = GameObject.Find("FadeText_Sub").GetComponent<Text>();
            titleInputManager = GetComponent<TitleInputManager>();          //同じオブジェクトにアタッチされているスクリプト
            lightAnimator = GameObject.Find("PointLight").GetComponent<Animator>();

            // gameStartCheck is static, so it keeps its value across scene loads. The first title
            // visit sees false and shows the text; later returns to the title skip straight to
            // afterMethod(2).
            if (TitleInputManager.gameStartCheck == true)
            {
                afterMethod(2);                             //ゲーム開始していたらタイトルに戻ってきた時の追加演出を行わない
            }
            else
            {
                TitleInputManager.gameStartCheck = true;    //ゲーム開始していなくてもチェックを更新
                // Text fades in, holds for displayTime or until Z, fades out, and then
                // afterMethod(2) starts the music, the light animation and the image fade-in.
                FadeSetUp_Text(2);                          //FadeSet_Text()と違い操作説明を表示するシステム
            }
        }
        else if(SceneManager.GetActiveScene().name == "EndScene")
        {
            soundEffectManagement = GameObject.Find("SoundEffectSpeaker").GetComponent<SoundEffectManagement>();
            fadeText = GameObject.Find("FadeText").GetComponent<Text>();
            endManager = GetComponent<EndManager>();
            // FadeFirstSetup has to come before bgmStart, because it is what assigns
            // bgmManagement.
            FadeFirstSetup();

            bgmManagement.bgmStart(4);

            // Fade in from opaque black (clearType 1 gives alpha 1); when it ends, afterMethod(6)
            // hands over to EndManager and enables the closing Z check.
            FadeSetUp(1, 6, 1, 1);
        }
    }

    /// <summary>
    /// The image pass and the text pass are handled independently, so both can advance in the same
    /// frame.
    /// </summary>
    void Update()
    {
        if (fadeCheck == true)
        {
            switch (fadeType)
            {
                // Fade-out fills image 1, then image 2, then raises the alpha of both toward 1,
                // each step moving at a rate set by interval.
                case 0://フェードアウト
                    switch (fadeMode)
                    {
                        case 0://fillAmount_1Image = 0;
                            // FadeSetUp does not reset fillAmount, so if this image is already
                            // full, the stage moves on in the next frame.
                            if (fade1_Image.fillAmount < 1f)
                            {
                                fade1_Image.fillAmount += 1f / interval * Time.deltaTime;
                            }
                            else
                            {
                                fadeMode = 1;
                            }
                            break;
                        case 1://fillAmount_2Image = 0;
                            if (fade2_Image.fillAmount < 1f)
                            {
                                fade2_Image.fillAmount += 1f / interval * Time.deltaTime;
                            }
                            else
                            {
                                fadeMode = 2;
                            }
                            break;
                        case 2://color->透明度
                            // Alpha climbs by 0.35 per interval seconds. Starting from 0.35 with
                            // interval 2, that is 0.175 per second, about 3.7 seconds to reach 1.
                            if (fade1_Image.color.a < 1f)
                            {
                                fade1_Image.color = new Color(fade1_Image.color.r,
                                    fade1_Image.color.g,
                                    fade1_Image.color.b,
                                    fade1_Image.color.a + (0.35f / interval) * Time.deltaTime);
                                
                                    // Image 2 takes image 1's RGB and keeps only its own alpha, so
                                    // both images end up in one colour.
                                    fade2_Image.color = new Color(fade1_Image.color.r,
                                    fade1_Image.color.g,
                                    fade1_Image.color.b,
                                    fade2_Image.color.a + (0.35f / interval) * Time.deltaTime);
                            }
                            else
                            {
                                // fadeCheck is cleared before afterMethod runs. A follow-up that
                                // arms a new image fade through FadeSetUp sets it back to true,
                                // and clearing it afterwards would cancel that new fade.
                                fadeMode = -1;              //次の操作を受け付ける
                                fadeCheck = false;          //フェードの終了

                                afterMethod(methodData);    //フェード後に特定のメソッドを呼び出す
                            }
                            break;
                    }
                    break;
                // Fade-in runs the fade-out steps in reverse: alpha down to 0.35, then image 2
                // empties, then image 1 empties.
                case 1://フェードイン
                    switch (fadeMode)
                    {
                        case 0://color->透明度
                            // This stage stops at 0.35, not 0, so a fade-in armed with clearType 0
                            // (alpha already 0.35) goes straight on to the fill stages.
                            if (fade1_Image.color.a > 0.35)
                            {
                                fade1_Image.color = new Color(fade1_Image.color.r,
                                    fade1_Image.color.g,
                                    fade1_Image.color.b,
                                    fade1_Image.color.a - (0.35f / interval) * Time.deltaTime);

                                fade2_Image.color = new Color(fade1_Image.color.r,
                                    fade1_Image.color.g,
                                    fade1_Image.color.b,
                                    fade2_Image.color.a - (0.35f / interval) * Time.deltaTime);
                            }
                            else
                            {
                                fadeMode = 1;
                            }
                            break;
                        case 1://fillAmount_2Image = 1;
                            if (fade2_Image.fillAmount > 0f)
                            {
                                fade2_Image.fillAmount -= 1f / interval * Time.deltaTime;
                            }
                            else
                            {
                                fadeMode = 2;
                            }
                            break;
                        case 2://fillAmount_1Image = 1;
                            if (fade1_Image.fillAmount > 0f)
                            {
                                fade1_Image.fillAmount -= 1f / interval * Time.deltaTime;
                            }
                            else
                            {
                                // Same ending as the fade-out: the pass is marked done before the
                                // follow-up runs, so the follow-up can arm a new fade.
                                fadeMode = -1;              //次の操作を受け付ける
                                fadeCheck = false;          //フェードの終了

                                afterMethod(methodData);    //フェード後に特定のメソッドを呼び出す
                            }
                            break;
                    }
                    break;
            }
        }

        //フェード中 + 操説表示中の処理
        if (textFadeCheck == true)
        {
            // Text stages: 0 fades the text in, 1 holds it for a time, 2 fades it out, 3 waits for
            // Z; -1 matches no case.
            switch (fadeMode_Text)
            {
                case 0://表示開始
                    // Alpha rises by 1 / interval_Text per second, so text starting at 0 is fully
                    // shown after interval_Text seconds.
                    if (fadeText.color.a < 1f)
                    {
                        fadeText.color = new Color(fadeText.color.r,
                            fadeText.color.g,
                            fadeText.color.b,
                            fadeText.color.a + (1f / interval_Text) * Time.deltaTime);
                    }
                    else
                    {
                        if (buttonWaitCheck == true)//ボタン入力待機モードが作動していたら
                        {
                            //テキストが全表示した
                            interval_Text = 0.4f;//フェード時間を短くする

                            //ランダムの操説テキストの表示
                            if (saveCheck == true)//
                            {
                                // Random.Range with int arguments excludes the upper bound, so any
                                // index of the array can be picked.
                                fadeText_Sub.text = gameStartTexts[Random.Range(0, gameStartTexts.Length)] + " ";
                            }

                            fadeMode_Text = 3;//ボタン入力待機モードに切り替え
                        }
                        else
                        {
                            fadeMode_Text = 1;
                        }

                        // This check is only reached once the main text is fully opaque in stage
                        // 0.
                        if (buttoWaitCheck_End == true)//エンド終了のボタン入力確認
                        {
                            if (Input.GetKeyDown(KeyCode.Z))
                            {
                                soundEffectManagement.SoundEffectPlay(11);
                                // Fade-out to black (any colorType other than 0) starting at alpha
                                // 0.35; when it ends, afterMethod(1) returns to the title.
                                FadeSetUp(0, 1, -1, 0);
                            }
                        }
                    }
                    break;
                case 1://表示中
                    //一定時間表示した || Zボタンでスキップ
                    if (timer < displayTime)
                    {
                        // The timer counts up while it is below displayTime, and Z skips straight
                        // to the fade-out. With displayTime 3, the text fades out after just over
                        // 3 seconds.
                        timer += Time.deltaTime;
                        
                        if (Input.GetKeyDown(KeyCode.Z))
                        {
                            timer = 0;
                            fadeMode_Text = 2;
                        }
                    }
                    else if (displayTime < timer)
                    {
                        timer = 0;
                        fadeMode_Text = 2;
                    }
                    
                    break;
                case 2://非表示開始
                    // Main and sub text fade at the same rate, but only the main text's alpha
                    // decides when this stage ends.
                    if (fadeText.color.a > 0f)
                    {
                        fadeText.color = new Color(fadeText.color.r,
                            fadeText.color.g,
                            fadeText.color.b,
                            fadeText.color.a - (1f / interval_Text) * Time.deltaTime);

                        fadeText_Sub.color = new Color(fadeText_Sub.color.r,
                            fadeText_Sub.color.g,
                            fadeText_Sub.color.b,
                            fadeText_Sub.color.a - (1f / interval_Text) * Time.deltaTime);
                    }
                    else
                    {
                        fadeMode = -1;              //次の操作を受け付ける
                        afterMethod(methodData);    //フェード後に特定のメソッドを呼び出す
                        textFadeCheck = false;      //フェードの終了
                        // Clearing buttonWaitCheck makes the next text pass use the timed hold
                        // again unless case 4 sets it once more.
                        buttonWaitCheck = false;
                    }
                    break;
                case 3://ボタン入力待ち中の画面の輝度を下げる(操説テキストは濃くする)
                    if (fadeText_Sub.color.a < 1f)
                    {
                        fadeText_Sub.color = new Color(fadeText_Sub.color.r,
                            fadeText_Sub.color.g,
                            fadeText_Sub.color.b,
                            fadeText_Sub.color.a + (1f / interval_Text) * Time.deltaTime);
                    }

                    //フェードブラックを指定した輝度になったら入力受付開始
                    if (Input.GetKeyDown(KeyCode.Z))
                    {
                        // Z is only accepted once the sub text alpha is above 0.5. With
                        // interval_Text 0.4 and a start at 0, that is after 0.2 seconds.
                        if (fadeText_Sub.color.a > 0.5f)//Zキーでボタン入力待ちを終了
                        {
                            fadeMode_Text = 2;
                        }
                    }
                    break;
            }
        }
    }

    /********************************
     * フェードの設定変数を代入するメソッド
     * @param type：　フェードアウト 0, フェードイン 1
     * @param methodType：　フェード後の動作指定
     * @param colorType：　白 0, 黒 1
     * @param clearType: フェードが消えるときの透明度指定　事前 0, フェードイン 1
    *********************************/
    public void FadeSetUp(int type, int methodType, int colorType, int clearType)
    {
        // Only colour and alpha are set here, and fillAmount keeps whatever the last fade left. A
        // fade-out therefore expects empty images, and a fade-in expects full ones.
        fadeMode = 0;           //フェードを一段階目から開始させる
        fadeType = type;

        float clearAlpha = 0;

        methodData = methodType;    //フェード後に呼び出すメソッドを指定

        //フェード終了のアルファ値を適用
        if (clearType == 0)//事前
        {
            // 0.35 is where a fade-in's alpha stage stops, so starting there skips that stage; 1
            // starts fully opaque.
            clearAlpha = 0.35f;
        }
        else//フェードイン後
        {
            clearAlpha = 1;
        }

        //フェードの色を指定
        if (colorType == 0)//白
        {
            fade1_Image.color = new Color(1f, 1f, 1f, clearAlpha);
            fade2_Image.color = new Color(1f, 1f, 1f, clearAlpha);
        }
        else//黒
        {
            // Any colorType other than 0, including -1, gives black.
            fade1_Image.color = new Color(0f, 0f, 0f, clearAlpha);
            fade2_Image.color = new Color(0f, 0f, 0f, clearAlpha);
        }

        // Set last, so Update works with the new colours from the next frame on.
        fadeCheck = true;       //フェードを始めるぞ
    }

    /********************************
     * 操説を表示するための設定変数を代入するメソッド
     * @param affterMethodNum: 操説が表示されたあとに動作させるメソッド
    *********************************/
    public void FadeSetUp_Text(int affterMethodNum)
    {
        // This shares methodData with the image fade, so arming text while an image fade runs
        // replaces that fade's follow-up.
        methodData = affterMethodNum;
        // Text alpha is not reset here, so stage 0 fades in from whatever alpha the text currently
        // has.
        fadeMode_Text = 0;//テキストの表示を始める

        textFadeCheck = true;
    }

    /************************************
     * FadeSetUp, FadeSetUp_Text終了後に動作するメソッド
     * @param methodNum: 動作するメソッドを指定する
    ******************************************/
    private void afterMethod(int methodNum)
    {
        // Follow-up actions by number. Cases 2 and 4 arm further passes, and the others change
        // scene, enable input, quit or hand over to EndManager. Numbers without a case do nothing.
        switch (methodNum)
        {
            case 0://ゲームシーンに切り替え
                sceneChangeManagement.GameStart();
                break;
            case 1://タイトルシーンに切り替え
                sceneChangeManagement.TurnTitle();
                break;
            case 2://ゲーム始めるぞ
                bgmManagement.bgmStart(0);
                lightAnimator.SetBool("AnimEnable", true);
                // Fade in from opaque black; when it ends, afterMethod(3) enables title input.
                FadeSetUp(1, 3, 1, 1);
                break;
            case 3://入力受付開始
                titleInputManager.inputTrue();
                break;
            case 4:
                // Makes the coming text pass end in the Z wait (stage 3) instead of the timed
                // hold.
                buttonWaitCheck = true; 

                //屋上でナイフ入手して帰ってきたかで操作説明を描き加え
                if (saveCheck == false)
                {
                    
                    fadeText.text = "操作説明:\n上下左右キー：移動、メニュー選択\nZキー：調べる、決定\nXキー：キャンセル、メニュー\nスペースキー：？？？";
                }
                else
                {
                    fadeText.text = "操作説明:\n上下左右キー：移動、メニュー選択\nZキー：調べる、決定\nXキー：キャンセル、メニュー\nスペースキー：『次元』の切り替え";
                }

                // Transparent black, so text stage 0 fades the new text in from alpha 0.
                fadeText.color = new Color(0f, 0f, 0f, 0f);
                displayTime = 3f;//テキスト自由時間を再度設定しときます
                FadeSetUp_Text(0);//フェードインして入力待ち
                break;
            case 5://ゲーム終了
                // Application.Quit has no effect when running inside the Unity editor.
                Application.Quit();
                break;
            case 6://エンドシーンでのモードチェンジ
                endManager.TextSetUp();
                // Turns on the Z check at the end of text stage 0, which starts the closing fade.
                buttoWaitCheck_End = true;
                break;
            case 7:
                sceneChangeManagement.EndScene();
                break;
        }
    }

    /*************************************
     * フェードセットアップメソッド
     * 主にスクリプトにタイトルシーン途中から来たときにフェードに必要な変数をここで一度だけ代入してもらう
    ***************************************/
    public void FadeFirstSetup()
    {
        // Objects are found by exact name. If one is missing from the loaded scene, Find returns
        // null and the GetComponent call after it throws.
        fade1 = GameObject.Find("Fade1");
        fade2 = GameObject.Find("Fade2");
        fade1_Image = fade1.GetComponent<Image>();
        fade2_Image = fade2.GetComponent<Image>();
        sceneChangeManagement = GameObject.Find("SceneManager").GetComponent<SceneChangeManagement>();
        bgmManagement = GameObject.Find("BgmSpeaker").GetComponent<BgmManagement>();

        // Both passes start idle, so Update does nothing until FadeSetUp or FadeSetUp_Text arms
        // one.
        fadeMode = -1;                          //次の操作を受け付ける
        fadeMode_Text = -1;                     //操作説明を受け付ける
        textFadeCheck = false;                  //完全に終了したかの証明
    }
}
