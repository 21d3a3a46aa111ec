/*
 * Runs the beef noodle cooking mini-game, in which ingredients slide in one at a time and the
 * finished order is spawned at the end. Awake caches the bowl, the plate items and the effects.
 * Update watches the public state counters and plays the next slide as each one reaches its
 * trigger value. OnEnable slides the bowl and beef in when a round starts. After the soup step,
 * close runs 3.5 seconds later: it resets the counters and positions, spawns the order, and hides
 * the game. Because the counters are back at zero, the next OnEnable replays the intro.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class MakeBeef_Noodle : MonoBehaviour
{
    public Transform Bowl;
    private GameObject gb;
    [SerializeField] private Transform parent;
    [SerializeField] private GameObject prefab;
    public int beefstate;
    public int daikonstate;
    public int corianderstate;
    public int soupstate;
    private Tweener tweener;
    private Transform beef;
    private Transform daikon;
    private Transform coriander;
    private Transform soup;
    private Transform Soup;
    private ParticleSystem particle;

    NoodlesItem[] noodlesItems;

    public GameObject Panel;
    private void Awake()
    {
        // Collected once here; close resets every NoodlesItem found under this object.
        noodlesItems = transform.GetComponentsInChildren<NoodlesItem>();
        gb = Camera.main.transform.Find("box").gameObject;
        Bowl = transform.Find("Bowl");
        particle = transform.parent.Find("chenggong").GetComponent<ParticleSystem>();
        beef = transform.Find("Plate/beef");
        daikon = transform.Find("Plate/daikon");
        coriander = transform.Find("Plate/coriander");
        soup = transform.Find("Plate/soup");
        Soup = Bowl.GetChild(0);
    }
    void close()
    {
        // The counters must return to zero, because OnEnable only plays the intro slide when
        // beefstate is 0. Clearing tweener lets the soup step fire again next round.
        beefstate = daikonstate = corianderstate = soupstate = 0;
        tweener = null;
        Bowl.localPosition = new Vector2(-17, -0.49f);
        beef.localPosition = Vector2.right * 15;
        Soup.localScale = Vector3.zero;
        for(int i=0;i<noodlesItems.Length;i++)
        {
            noodlesItems[i].box.enabled = true;
            noodlesItems[i].reset();
        }
        OrderContrl clone = Instantiate(prefab,parent).GetComponent<OrderContrl>();
        // Places the order at a random point within one unit of the parent's origin.
        clone.localPosition = Vector3.zero + Random.insideUnitSphere;
        clone.SetVessels("MakeBeef_Noodle创建");
        
        Transform g = GameObject.Find("eat").transform;
        g.position = parent.position;
        g.GetComponent<ParticleSystem>().Play();
        AudionManager.GetInstance().PlaySound(21, true);

        transform.parent.parent.GetComponent<MoveCamera>().enabled = true;
        gb.SetActive(false);

        gameObject.SetActive(false);
        Panel.SetActive(false);
    }
    void Update()
    {
        // The else-if chain advances at most one stage per frame. Each branch bumps its counter
        // past the trigger value, so it fires once. For example, beefstate goes from 3 to 4, and
        // the check then falls through to daikonstate.
        if (beefstate == 3)
        {
            beefstate++;
            beef.DOLocalMoveX(14, 0.6f).OnComplete(() => {
                daikon.DOLocalMoveX(5, 0.6f);
            });
        }
        else if(daikonstate==3)
        {
            daikonstate++;
            daikon.DOLocalMoveX(14, 0.6f).OnComplete(() => {
                coriander.DOLocalMoveX(5, 0.6f);
            });
        }
        else if(corianderstate==1)
        {
            corianderstate++;
            coriander.DOLocalMoveX(14, 0.6f).OnComplete(() => { 
                soup.DOLocalMoveX(4, 0.6f);
            });
        }
        else if(soupstate==1&&tweener==null)
        {
            tweener = Soup.DOScale(Vector3.one,0.5f).OnComplete(()=> {
                NoodlesItem noodlesItem = soup.GetComponent<NoodlesItem>();
                noodlesItem.box.enabled = false;
                // Stops any tween still running on the soup item before the soup slides off.
                if (noodlesItem.tweener != null)
                {
                    noodlesItem.tweener.Kill();
                }
                Bowl.DOLocalMoveX(0, 0.5f);
                soup.DOLocalMoveX(14, 0.5f);
                Invoke("close",3.5f);
            });
            particle.Play();
            AudionManager.GetInstance().PlaySound(20, true);
        }
    }
    private void OnEnable()
    {
        SceneContrl.MakeFoodCount++;
        // Counts every enable; an ad is shown on every second one (2, 4, 6, …).
        if (SceneContrl.MakeFoodCount % 2 == 0)
        {
            AdMagr.GetInstance().Show();
        }

        if (beefstate == 0)
        {
            Bowl.DOLocalMoveX(-3.4f, 0.5f).OnComplete(() =>
            {
                beef.DOLocalMoveX(5, 0.5f);
            });
        }
        MyFlurry.LogEvent("进入做饭页面");
        if (PlayerPrefs.GetInt("makefood", 0) == 0)
        {
            PlayerPrefs.SetInt("makefood", 1);
            MyFlurry.LogEvent("第一次玩做饭小游戏");
        }
    }
}
