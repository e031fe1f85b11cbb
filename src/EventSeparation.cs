/*
 * Decodes event strings from NPC talk into calls on EventActions, or directly into NPC flag
 * changes. Characters 1 and 2 give the command number and the argument starts at index 3;
 * character 0 is not read here. The argument is either passed on raw or parsed to int or float by
 * IntParameter and FloatParameter.
 */
using UnityEngine;
using System.Globalization;

public class EventSeparation : MonoBehaviour
{

    private EventActions eventActions;
    private NpcSummaryStates npcSummaryStates;
    // Use this for initialization
    void Start()
    {
        eventActions = GetComponent<EventActions>();
        npcSummaryStates = GetComponent<NpcSummaryStates>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void EventSeparate(string eventParameter, int talkNpcId)
    {
        //つまり、これからしてほしいことを番号で表現する。
        //番号によって増え続けているが、あまり推奨される手法ではないので、
        //注意してほしい。
        switch (int.Parse(eventParameter.Substring(1, 2)))
        {
            case 1://アイテムを入手
                // The argument is the item id, and the talking NPC is recorded with it.
                eventActions.ItemGet_OnlyItem(IntParameter(eventParameter), talkNpcId);
                break;

            case 2://移動をストップ
                eventActions.PlayerMoveStop();
                break;

            case 3://移動を再開
                eventActions.PlayerMoveContinue();
                break;

            case 4://playerのアニメーション向きを変更
                eventActions.PlayerAnimeChange(IntParameter(eventParameter));
                break;

            case 5://テキストを中断(ポーズなどが入るときに使用)
                eventActions.TextStop(FloatParameter(eventParameter));
                break;

            case 6://リセットを実行し、タイトル画面に戻る
                eventActions.SceneChange_Title_Reset();
                break;

            case 7://NPCの態度を変更
                // Raises the talking NPC's flag by one and ignores any argument.
                NpcFlgUp(talkNpcId);
                break;

            case 8://テキストスピードを変更
                eventActions.TextSpeedChange(FloatParameter(eventParameter));
                break;

            case 9://カメラをターゲットの方向に移動させます(改変有り)
                // Passes the raw rest of the string, which targetMove reads as mode, target id and
                // optional speed.
                eventActions.targetMove(eventParameter.Substring(3));
                break;

            case 10://カメラの移動を終了しています。
                eventActions.targetMoveStop();
                break;


            case 11://カメラを揺らします
                // Cases 11 and 12 both pass a float duration, to the camera's shake start and
                // shake stop.
                eventActions.ShakeCall(FloatParameter(eventParameter));
                break;

            case 12://カメラの揺れを中止します
                eventActions.ShakeBack(FloatParameter(eventParameter));
                break;

            case 13://Dialougeのフォントサイズを変更
                eventActions.FontSizeChangeEvent(IntParameter(eventParameter));
                break;

            case 14://シーンの移動を不可にし、
                    //Player以外のテキストも移動以外のインプットで進められるように
                    //状態を変化させる。
                eventActions.EventSceneSetUp();
                break;

            case 15://特定な対象までの案内を開始する
                eventActions.NaviForce(IntParameter(eventParameter));
                break;

            case 16:
                //SpeechBallを開く
                //ここでは、複数の処理を一つの数字で表現するので、
                //パターンを同名数字で表す必要はなく、ここでの処理は1個の処理。
                eventActions.SpeechBallOpen(eventParameter.Substring(3), talkNpcId);
                break;

            case 17:
                //SpeechBallを閉じる処理
                eventActions.SpeechBallClose();
                break;

            case 18:
                //自ら対象に向かう調査が行われるために、Flgを更新する
                eventActions.FlgUp_Tutorial();
                break;

            case 19:
                //その時の状態によってインプットが強制される状態に移行
                eventActions.inputForceSet(IntParameter(eventParameter));
                break;

            case 20:
                //フォントサイズをリセット
                eventActions.fontSizeReset();
                break;

            case 21:
                //テキスト速度をリセット
                eventActions.TextIntervalReset();
                break;

            case 22:
                //メニューからどのような応え方をするのか分岐
                eventActions.AnswerSelect(eventParameter.Substring(3));
                break;

            case 23:
                eventActions.BreakEnable();
                break;

            case 24:
                eventActions.KrackEnable();
                break;

            case 25:
                //一種の説明ウィンドウを開きます
                eventActions.IntroduceImageOpen(IntParameter(eventParameter));
                break;

            case 26:
                //説明ウィンドウを閉じます
                eventActions.IntroduceImageClose();
                break;

            case 27:
                //Endシーンにプレイシーンから移動
                eventActions.SceneChange_End();
                break;

            case 28:
                //次元状態変化のみ
                NpcFlgChange(eventParameter.Substring(3));
                break;

            case 29:
                // The argument is the sound effect number.
                eventActions.SEPlay(IntParameter(eventParameter));
                break;

            case 30:
                // Cases 30 to 33 pass an id that EventActions maps to RealizeExistChange.
                eventActions.Exist_Realize_ap(IntParameter(eventParameter));
                break;

            case 31:
                eventActions.Destroy_Realize_ap(IntParameter(eventParameter));
                break;

            case 32:
                eventActions.Exist_Realize_sc(IntParameter(eventParameter));
                break;

            case 33:
                eventActions.Destroy_Realize_sc(IntParameter(eventParameter));
                break;
        }
    }

    private void NpcFlgUp(int npcId)
    {
        // No upper bound is enforced; each call adds one.
        npcSummaryStates.NpcStatesPartRef(npcId).flgRef++;
    }

    //複数のものは「:」で区切られる
    private void NpcFlgChange(string parameter)
    {
        // Pairs of id and flag: "3:1:8:2" sets NPC 3 to 1 and NPC 8 to 2. An odd number of fields
        // throws on the missing flag, after the earlier pairs are already applied.
        var data = parameter.Split(':');

        for(int i = 0; i < data.Length; i += 2)
        {
            npcSummaryStates.NpcStatesPartRef(int.Parse(data[i])).flgRef = int.Parse(data[i+1]);
        }
    }


    //ここにEvent関数の引数(string eventParameter)の最初の文字列(番号)を除いた文字部分に対して
    //適した型に変化させて返す処理を再利用可能の形で入れています。
    //関数：IntParameter()とFloatParameter()

    //int型を返す
    int IntParameter(string date)
    {
        // Throws on a missing or non-numeric argument.
        return int.Parse(date.Substring(3));
    }

    //float型を返す
    float FloatParameter(string date)
    {
        // Reads a dot as the decimal separator whatever the machine's culture.
        return float.Parse(date.Substring(3), CultureInfo.InvariantCulture);
    }

    
}
