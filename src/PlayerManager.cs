/*
 * Holds player-wide settings and run state: difficulty, speed, display toggles, card lists, a
 * primogem count and an elemental-burst charge. The two properties clamp their values and push
 * them to UIManager. The primogem setter also raises the subscribers added through
 * AddPrimogemNumUpdateActionLins. ShowLoading is a coroutine: it fades in a loading image over the
 * Canvas, loads or reloads a scene, then runs an optional callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

public class PlayerManager : Singleton<PlayerManager>
{
    //难度设置
    public float difficulty;
    //挑战模式
    public bool challengeMode;
    //模式
    public string mode;
    //倍速
    public float TimeSpeed;
    //显示角色扣血值
    public bool showHurtNum = true;
    //显示血条
    public bool showHealthBar = true;
    //记录关卡敌人攻击时卡牌
    public List<int> LastCards = new List<int>();
    public List<int> NewCards = new List<int>();
    //显示教程
    public bool akumaOrCharGuide;
    //角色属性
    public string TravllerElement;
    public string TravllerWeapon;
    //大招充能
    public float maxChargeValue;
    private int primogemNum;
    //获得原石数量
    public int primogemNumBegin;
    private UnityAction PrimogemNumUpdateAction;

    private void Awake()
    {
        // Awake sets difficulty to 2.5 and speed to 1, overwriting any values set in the
        // inspector.
        difficulty = 2.5f;
        TimeSpeed = 1;
    }
    public int PrimogemNum
    {
        get
        {
            return primogemNum;
        }
        set
        {
            // Only an upper cap applies: setting 100500 stores 99999, and both the UI and the
            // listeners receive the capped value.
            if(value>99999){primogemNum=99999;}
            else {primogemNum=value;}
            UIManager.Instance.UpdatePrimogemNum(primogemNum);
            PrimogemNumUpdateAction?.Invoke();
        }
        
    }
    public void AddPrimogemNumUpdateActionLins(UnityAction action){
        // Subscribers accumulate with +=, so the same action added twice runs twice on each
        // change.
        PrimogemNumUpdateAction += action;
    }

    public Dictionary<string,string> BasicAndStrengthenCard = new Dictionary<string, string>{
        {"安柏","安柏·侦察骑士"},
        {"迪卢克","迪卢克·殷红终夜"},
        {"凯亚","凯亚·帆影游风"}
    };

    public List<string> BandageCard = new List<string>{
        "诺艾尔"
    };
    private float chargingValue;
    public float ChargingValue
    {
        get
        {
            return chargingValue;
        }
        set
        {
            // With the "连吃带拿" buff, an increase only moves halfway toward the new value: a charge
            // of 10 set to 30 becomes 20. Decreases and equal values are stored as given. The cap
            // to maxChargeValue is applied afterwards in both cases.
            if(Buff管理器.Instance.buffList.Contains("连吃带拿") && value>chargingValue){
                chargingValue=(chargingValue+value)/2f;
            }else{
                chargingValue=value;
            }
            if(chargingValue>maxChargeValue){
                chargingValue = maxChargeValue;
            }
            // The icon receives the charge truncated to int, so 19.8 shows as 19.
            UIManager.Instance.SetElementalBurstIcon((int)chargingValue);
        }
    }

    public IEnumerator ShowLoading(string scene,Sprite sprite = null,UnityAction action = null,float time=0.0f){
        GameObject canvas = GameObject.Find("Canvas");
        if(canvas!=null){
            GameObject loading = Instantiate(GameManager.Instance.GameConf.LoadingImage,canvas.transform);
            Image sp = loading.GetComponent<Image>();
            sp.sprite = sprite;
            //loading图片大小固定
            RectTransform rectTransform = canvas.GetComponent<RectTransform>();
            Vector2 v = new Vector2(rectTransform.rect.width,rectTransform.rect.height);
            sp.rectTransform.sizeDelta = v;
            loading.SetActive(true);
            if(sp == null){
                yield break;
            }
            sp.color = new Color(1f,1f,1f,0f);
            float i = 0f;
            // Alpha rises by 0.1 per pass with a short wait each, so the fade takes about ten
            // steps. Float accumulation can push the last step slightly past 1, and the line after
            // the loop sets alpha to exactly 1.
            while(i<=1){
                i+=0.1f;
                sp.color = new Color(1f,1f,1f,i);
                yield return new WaitForSeconds(0.01f);
            }
            sp.color = new Color(1f,1f,1f,1f);
            if(!GameManager.Instance.test){
                yield return new WaitForSeconds(time);
            }
        }
        
        //重新开始关卡
        if(scene == SceneManager.GetActiveScene().name){
            // Asking for the current scene by name becomes a synchronous reload by build index,
            // which restarts the level. Any other scene loads asynchronously, and the coroutine
            // waits for it to finish.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
        else{
            yield return SceneManager.LoadSceneAsync(scene);
        }
        action?.Invoke();
    }

    public Color GetColorByElement(string element)
    {
        switch (element)
        {
            case "物理" : return Color.white;
            case "火": return new Color(254f / 255f, 154f / 255f, 11f / 255f);
            case "水": return new Color(84f / 255f, 178f / 255f, 243f / 255f);
            case "雷": return new Color(204f / 255f, 153f / 255f, 255f / 255f);
            case "冰": return new Color(151f / 255f, 255f / 255f, 255f / 255f);
            case "风": return new Color(116f / 255f, 243f / 255f, 213f / 255f);
            case "岩": return new Color(243f / 255f, 200f / 255f, 92f / 255f);
            case "草": return new Color(6f / 255f, 227f / 255f, 73f / 255f);
            case "超载": return new Color(243f / 255f, 108f / 255f, 148f / 255f);
            // Unknown element names fall back to white, the same as "物理".
            default:return Color.white;
        }
    }

}
