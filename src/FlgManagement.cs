/*
 * Holds three integer progress flags, saves and loads them through PlayerPrefs, and, for the
 * tutorial flag only, passes each change on to a DescriptSummary on the same object. Loading and
 * resetting write the fields directly, so neither of them sends that notification.
 */
using UnityEngine;

public class FlgManagement : MonoBehaviour
{
    /*****************************************
     * 説明選択の'目撃と証言'をゲットしたかの管理をするスクリプト
     * 　未取得　0　
     * 　チュートリアル戦闘への説明戦闘パートと過去目撃箇所での戦闘パート '割って入る前'1
     * 　次元を切り替えられる2
    *　　クラックイベント '割ったあと'3
     * 　※２・３は中身がどっちかをチェックし説明分を2にするか3にするかを判定
     * ******************************************/

    private DescriptSummary descriptSummary;

    //0 = 未取得, 1 = 入手済み, 3 = (取得済み + 変化)
    private int flg_Tutorial;//取得済み + 暴走目撃情報の入手
    private int flg_Break;//取得済み + 暴走阻止成功だがキー紛失
    private int flg_Krack;//取得済み + クラックした＆紛失を報告した

    void Start()
    {
        // The FlgRef_Tutorial setter uses this reference, so it can only be called after Start has
        // run.
        descriptSummary = GetComponent<DescriptSummary>();
    }

    void Update()
    {
        
    }

    //フラグ
    public int FlgRef_Tutorial
    {
        get { return flg_Tutorial; }
        set { flg_Tutorial = value;

            // Every assignment, even one with an unchanged value, calls existReload with 1 and the
            // new value.
            descriptSummary.existReload(1, flg_Tutorial);}
    }
    public int FlgRef_Break
    {
        get { return flg_Break; }
        set { flg_Break = value; }
    }
    public int FlgRef_Krack
    {
        get { return flg_Krack; }
        set { flg_Krack = value; }
    }

    /********************************************
    //フラグセーブ
    **********************************************/
    public void FlgSave()
    {
        PlayerPrefs.SetInt("tutorial", flg_Tutorial);
        PlayerPrefs.SetInt("break", flg_Break);
        PlayerPrefs.SetInt("krack", flg_Krack);
    }

    /**********************************
    //フラグロード
    *************************************/
    public void FlgLoad()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so loading without a save gives the same
        // state as flgReset.
        flg_Tutorial = PlayerPrefs.GetInt("tutorial");
        flg_Break = PlayerPrefs.GetInt("break");
        flg_Krack = PlayerPrefs.GetInt("krack");
    }

    /*************************
     * 最初からゲームをはじめる用
     ***********************************/
    public void flgReset()
    {
        flg_Tutorial = 0;
        flg_Break = 0;
        flg_Krack = 0;
    }
}
