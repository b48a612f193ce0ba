/*
 * Controls one coin: it spins while the run is on, and during the finish it adds a zone-multiplied
 * value to the Player's counter and the UI when it enters an mlt_2, mlt_3 or mlt_5 trigger. It
 * then reports the hit through Player.win_final.
 */
using UnityEngine;

public class coinControl : MonoBehaviour
{
    public bool is_active;
    public Transform target;
    Player player_script;
    public Rigidbody rb;
    public int Nums = 1;
    public coin_type type;
    private void Awake()
    {
        // A stored IsDouble flag gives this coin a payout of two and is cleared at once, so only
        // the first coin to wake after it is set gets Nums 2.
        if (PlayerPrefs.GetInt("IsDouble") == 1)
        {
            Nums = 2;
            PlayerPrefs.SetInt("IsDouble" , 0);
        }
        rb = GetComponent<Rigidbody>();
    }
    void Start()
    {

        is_active = true;
        player_script = FindObjectOfType<Player>();





    }
    private void LateUpdate()
    {
        if(player_script.gamerun)
        {
            // Only the first child spins, so the root can still be parented and moved.
            transform.GetChild(0).Rotate(Vector3.right * 150 * Time.deltaTime);
        }
        
    }

    private void OnTriggerEnter(Collider other)
    {
        Player player_script = FindObjectOfType<Player>();
        if (other.tag == "mlt_2")
        {
            // The payout is face value times the zone: a coin_50 worth 0.5 gives 1, 1.5 or 2.5,
            // and Nums then multiplies that.
            float cnt = 0f;
            if(type == coin_type.coin_50)
            {
                cnt += 1;
            }
            else if(type == coin_type.coin_25)
            {
                cnt += 0.5f;
            }
            else if(type == coin_type.coin_5)
            {
                cnt += 0.1f;
            }
            cnt *= Nums;
            player_script.counter += cnt;
            // increase_total_money receives the whole updated counter, while increase_money
            // receives only this coin's share.
            UiManager.instance.increase_total_money(player_script.counter);
            UiManager.instance.increase_money(cnt);


            player_script.win_final();
        }
        else if (other.tag == "mlt_3")
        {
            float cnt = 0f;
            if (type == coin_type.coin_50)
            {
                cnt += 1.5f;
            }
            else if (type == coin_type.coin_25)
            {
                cnt += 0.75f;
            }
            else if (type == coin_type.coin_5)
            {
                cnt += 0.15f;
            }
            cnt *= Nums;
            player_script.counter += cnt;
            UiManager.instance.increase_total_money(player_script.counter);
            UiManager.instance.increase_money(cnt);

            player_script.win_final();
        }
        else if (other.tag == "mlt_5")
        {
            float cnt = 0f;
            if (type == coin_type.coin_50)
            {
                cnt += 2.5f;
            }
            else if (type == coin_type.coin_25)
            {
                cnt += 1.25f;
            }
            else if (type == coin_type.coin_5)
            {
                cnt += 0.25f;
            }
            cnt *= Nums;
            player_script.counter += cnt;
            UiManager.instance.increase_total_money(player_script.counter);
            UiManager.instance.increase_money(cnt);

            player_script.win_final();
        }
    }
}
