/*
 * Drives the player ball during a stage. Each frame it keeps a dust object following it, and it
 * counts any coins it touches. When it hits an object tagged "Hudle", the run ends: it spawns a
 * death effect, hides itself and its dust, stops every Octagon, and asks UIManager for either the
 * result screen or a continue popup. ContinueBall and DeleteEffect both destroy the effect stored
 * on that hit, so they depend on a death having happened first. SetBall picks the ball's material
 * from the current or random ball id.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{

    public GameObject DeadEffect;
    public Material[] materialList;
    public GameObject Dust;

    public bool isStop = false;

    /// <summary>
    /// Captured in Start; DeleteEffect puts the ball back here.
    /// </summary>
    private Vector3 m_originPosition;
    void Start()
    {
        m_originPosition = transform.localPosition;

    }

    // Update is called once per frame
    void Update()
    {
        if (Dust != null)
        {
            // Copies local position, so the dust lines up only when it shares the ball's parent
            // space.
            Dust.transform.localPosition = gameObject.transform.localPosition;
        }

    }
    Transform deadEffect;
    void OnTriggerEnter(Collider col)
    {
        if ("Coin" == col.gameObject.tag)
        {
            // Retagging first stops a second trigger on the same coin from counting it again while
            // its pickup animation plays.
            col.gameObject.tag = "Temp";
            col.gameObject.GetComponent<Animator>().Play("Coin_get");
            UserManager.Instance.TempCoin+=1;
            if (UserManager.Instance.EffectSound == true)
                SoundManager.Instance.Coin.Play();
        }
        else if ("Coin10" == col.gameObject.tag)
        {
            col.gameObject.tag = "Temp";
            col.gameObject.GetComponent<Animator>().Play("Coin_get");
            UserManager.Instance.TempCoin+=10;
            if (UserManager.Instance.EffectSound == true)
                   SoundManager.Instance.Coin.Play();
        }
        if ("Hudle" == col.gameObject.tag)
        {
            Destroy(col.gameObject);

            // Kept so ContinueBall or DeleteEffect can destroy this effect later.
            deadEffect = Instantiate(DeadEffect, transform.position, DeadEffect.transform.rotation).transform;
            // Parenting to the hierarchy root keeps the effect alive and visible after the ball
            // itself is deactivated below.
            deadEffect.parent = transform.root;

            gameObject.SetActive(false);
            Dust.SetActive(false);
            if (UserManager.Instance.Vibrate == true)
                Handheld.Vibrate();

            Octagon[] octagonList = FindObjectsOfType<Octagon>();
            foreach (Octagon o in octagonList)
                o.Stop();


            // Scores under 10 go straight to results. Otherwise a continue is offered once: for
            // example, score 12 on the first death opens the popup, and a later death after
            // ContinueBall set IsContinue opens results.
            if (UIManager.Instance.GetScore() < 10)
            {
                UIManager.Instance.OpenResultUI();
            }
            else
                if (UIManager.Instance.IsContinue == false)
                {

                    UIManager.Instance.OpenContinuePopup();
                }
                else
                    UIManager.Instance.OpenResultUI();
        }
    }

    public void SetBall()
    {
        // Ids above 1 use their own material entry; ids 0 and 1 use the entry for RandomBallID
        // instead.
        if (UserManager.Instance.GetCurrentBallId() > 1)
            gameObject.GetComponent<MeshRenderer>().material = UIManager.Instance.MaterialList[DataManager.Instance.BallDataStorage.BallDataPack[UserManager.Instance.GetCurrentBallId()].materialName];
        else
            gameObject.GetComponent<MeshRenderer>().material = UIManager.Instance.MaterialList[DataManager.Instance.BallDataStorage.BallDataPack[UserManager.Instance.RandomBallID].materialName];

    }

    public void ContinueBall()
    {
        Destroy(deadEffect.gameObject);
        gameObject.SetActive(true);
        Dust.SetActive(true);

        UserManager.Instance.IsContinue = true;
        UIManager.Instance.IsContinue = true;
        // isStop is not read in this class, and the kinematic body stays frozen until other code
        // releases it.
        isStop = true;

        GetComponent<Rigidbody>().isKinematic = true;
    }

    public void DeleteEffect()
    {
        Destroy(deadEffect.gameObject);
        // Resets the ball to its starting spot for the next run.
        transform.localPosition = m_originPosition;
    }

}
