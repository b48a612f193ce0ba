/*
 * Drives the runner: FixedUpdate pushes the body forward, Update turns pointer drags into sideways
 * moves, and OnTriggerEnter changes the float counter for coins and gates. It also ends the run on
 * hazards or on a counter at or below zero, and mirrors every value to UiManager. Each counter
 * change calls manage_coins, which rebuilds the visible coin stack from scratch in the coins_pos
 * slots. Finish banks the counter and builds a column of finish coins under pos_coin_finish. After
 * finish_animation sets is_final, Update drops one coin per max_time, and coinControl reports each
 * hit back through win_final.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Forward speed along z, written into the Rigidbody velocity on every physics step while
    /// gamerun is true.
    /// </summary>
    public float speed_player;
    /// <summary>
    /// Scales the drag distance in pixels into world units, for both the runner and the finish
    /// column.
    /// </summary>
    public float horizontal_speed;
    public Rigidbody rb;
    /// <summary>
    /// Pointer position from the last frame; it is reset to the current one each frame, so a drag
    /// step uses only the movement since then.
    /// </summary>
    Vector2 presspos;
    Vector2 actualpos;
    /// <summary>
    /// Money in coin units: each whole unit shows as a pair or quad of coins, and the fraction as
    /// 0.25 and 0.05 coins.
    /// </summary>
    public float counter;
    public float final_counter;
    /// <summary>
    /// Cleared on a loss or at the finish; while false there is no forward push and no steering.
    /// </summary>
    public bool gamerun;
    /// <summary>
    /// True during the drop phase, from one second after Finish until every finish coin has dropped
    /// or win_final ends the round.
    /// </summary>
    public bool is_final;
    public GameObject coins_parent;

    /// <summary>
    /// One prefab array per skin, picked by instantiate_by_type; each array needs indexes 0, 1 and
    /// 2.
    /// </summary>
    public GameObject[] coin_pref;
    public GameObject[] coin_pref2;
    public GameObject[] coin_pref3;
    public GameObject[] coin_pref4;
    public GameObject[] coin_pref5;
    public GameObject[] coin_pref6;

    

    /// <summary>
    /// Fixed slots that the stack coins are parented to; the number of slots caps how many coins
    /// manage_coins spawns.
    /// </summary>
    public List<GameObject> coins_pos;
    /// <summary>
    /// Coins currently shown on the runner; they are destroyed and rebuilt on every counter change.
    /// </summary>
    public List<GameObject> list_coins;
    public List<GameObject> list_coin_finish;

    /// <summary>
    /// Parent of the finish column; its local y drops by 4.5 per released coin, matching the 4.5
    /// slot spacing.
    /// </summary>
    public GameObject pos_coin_finish;
    public GameObject pos_pref;
    /// <summary>
    /// Adds up frame time while the pointer is held in the drop phase; a coin drops each time it
    /// reaches max_time.
    /// </summary>
    public float timer , max_time=0.2f;

    /// <summary>
    /// Index of the next finish coin to drop.
    /// </summary>
    public int cnt_lis_finish;
    /// <summary>
    /// Number of finish coins that have reached a multiplier zone.
    /// </summary>
    public int cnt_total;








    void Start()
    {
       
        // A start of 0.5 shows as two 0.25 coins: 0.5 has no whole units, and its remainder of 0.5
        // is used up in two 0.25 steps.
        counter = 0.5f;
        UiManager.instance.counter_ui(counter);
        rb = GetComponent<Rigidbody>();
        manage_coins(counter);
    }

    private void FixedUpdate()
    {
        if (!gamerun)
            return;

        // Keeps the sideways velocity, zeroes the vertical one and forces the forward speed; the
        // sideways position itself is set directly in player_movements.
        rb.velocity = new Vector3(rb.velocity.x , 0 , speed_player);
    }
    void Update()
    {

        // Runs before the gamerun check, because finish_animation clears gamerun while coins must
        // still drop.
        if(is_final)
        {
            if (Input.GetMouseButtonDown(0))
            {
                presspos = Input.mousePosition;
            }
            if (Input.GetMouseButton(0))
            {
                actualpos = Input.mousePosition;
                // Example: a 50 px drag at 0.016 s with a speed of 10 moves the column 8 units.
                float horizontMov = (actualpos.x - presspos.x) * Time.smoothDeltaTime * horizontal_speed;
                Vector3 pos = pos_coin_finish.transform.position;
                pos.x += horizontMov;
                pos.x = Mathf.Clamp(pos.x, -13, 13);
                pos_coin_finish.transform.position = pos;


                

                presspos = actualpos;

                // Dropping only advances while the pointer is held, so letting go pauses the
                // stream.
                if(timer < max_time)
                {
                    timer += Time.deltaTime;
                }
                else
                {
                    // Unparents the coin so that moving the column no longer carries it, then
                    // hands it to physics with a small downward push.
                    list_coin_finish[cnt_lis_finish].transform.SetParent(null);
                    list_coin_finish[cnt_lis_finish].GetComponent<coinControl>().rb.isKinematic = false;
                    list_coin_finish[cnt_lis_finish].GetComponent<coinControl>().rb.AddForce(Vector3.down * 5);

                    cnt_lis_finish++;

                    // Slots were spawned 4.5 apart, so lowering the parent by 4.5 brings the next
                    // coin to where the last one was.
                    Vector3 locPos = pos_coin_finish.transform.localPosition;
                    locPos.y -= 4.5f;
                    pos_coin_finish.transform.localPosition = locPos;
                    timer = 0;

                    // Ends the drop loop once the cursor reaches the list count, so indexing stops
                    // there.
                    if(cnt_lis_finish == list_coin_finish.Count)
                    {
                        is_final = false;
                    }
                    
                }


            }
        }

        if (!gamerun)
            return;

        player_movements();
    }
    void player_movements()
    {
        // On Android, Unity reports touches through the mouse API by default, so these calls also
        // track a finger.
        if (Input.GetMouseButtonDown(0))
        {
            presspos = Input.mousePosition;
        }
        if (Input.GetMouseButton(0))
        {
            actualpos = Input.mousePosition;
            float horizontMov = (actualpos.x - presspos.x) * Time.smoothDeltaTime * horizontal_speed;
            Vector3 pos = transform.position;
            pos.x += horizontMov;
            pos.x = Mathf.Clamp(pos.x, -13, 13);
            transform.position = pos;




            // Near either edge, dragging further outward narrows the coin stack on x, clamped to
            // 0.5–1; example: at x ≥ 9, a 30 px rightward drag at 0.02 s gives 1 − 0.6, which is
            // clamped to 0.5.
            if (transform.position.x >= 9)
            {
                float hrz = (actualpos.x - presspos.x) * Time.deltaTime;
                Vector3 locscl = coins_parent.transform.localScale;
                locscl.x -= hrz;
                locscl.x = Mathf.Clamp(locscl.x, .5f, 1);
                coins_parent.transform.localScale = locscl;
            }
            else if (transform.position.x <= -9)
            {
                // Mirrors the right edge: a leftward drag gives a negative delta, so adding it
                // narrows the stack.
                float hrz = (actualpos.x - presspos.x) * Time.deltaTime;
                Vector3 locscl = coins_parent.transform.localScale;
                locscl.x += hrz;
                locscl.x = Mathf.Clamp(locscl.x, .5f, 1);
                coins_parent.transform.localScale = locscl;
            }
            else
            {
                // In the middle band the stack snaps back to full width on all axes.
                coins_parent.transform.localScale = Vector3.one;
            }



            presspos = actualpos;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
       // A hazard stops the body and the run at once; the later tag checks do not match this
       // collider.
       if(other.tag == "barrell" || other.tag == "wall")
        {
            rb.velocity = Vector3.zero;
            gamerun = false;

            UiManager.instance.show_lose();
        }
        // Pickups add their face value in counter units: 0.5, 0.25 or 0.05.
        if(other.tag == "coin")
        {
            if(other.GetComponent<Coins>().type == coin_type.coin_50)
            {
                counter += 0.5f;
                manage_coins(counter);
                UiManager.instance.counter_ui(counter);
            }
            else if(other.GetComponent<Coins>().type == coin_type.coin_25)
            {
                counter += 0.25f;
                manage_coins(counter);
                UiManager.instance.counter_ui(counter);
            }
            else if(other.GetComponent<Coins>().type == coin_type.coin_5)
            {
                counter += 0.05f;
                manage_coins(counter);
                UiManager.instance.counter_ui(counter);
            }
            
               

            Destroy(other.gameObject);


        }
        // A devil only ends the run while its active flag is set, and it then plays its attack
        // animation.
        if (other.tag == "devil" && other.GetComponent<DevilEnemy>().active)
        {
            rb.velocity = Vector3.zero;
            gamerun = false;
            other.GetComponent<DevilEnemy>().anim.Play("attack");
            UiManager.instance.show_lose();
        }
        if (other.tag == "finish")
        {
            // The finish trigger is destroyed on contact so it fires only once.
            Destroy(other.gameObject);
            UiManager.instance.Tip();
            
        }
        // Gate numbers are whole values: increase and decrease divide them by 100, so a gate of 50
        // moves the counter by 0.5; multi and div use the number as it is.
        if (other.tag == "opera")
        {
            OperationType operation = other.GetComponent<OperationType>();
            // A spent gate is ignored; every gate is marked spent after its first use.
            if (!operation.active) return;
            if(operation.type == type_operation.increase)
            {
                
                counter += operation.number / 100f;
                manage_coins(counter);
                UiManager.instance.counter_ui(counter);
            }
            else if(operation.type == type_operation.decrease)
            {
                counter -= operation.number / 100f;
                manage_coins(counter);
                // Reaching zero or below loses the run; the counter is still sent to the UI so the
                // final value shows.
                if (counter <=0 )
                {
                    gamerun = false;
                    rb.velocity = Vector3.zero; 
                    UiManager.instance.show_lose();
                    UiManager.instance.counter_ui(counter);
                }
                else
                {
                    UiManager.instance.counter_ui(counter);
                }

               
            }
            else if(operation.type == type_operation.multi)
            {
                counter *= operation.number;
                manage_coins(counter);
                UiManager.instance.counter_ui(counter);
            }
            else if(operation.type == type_operation.div)
            {
                // Example: 3 through a div 2 gate becomes 1.5, shown as one pair or quad plus two
                // 0.25 coins.
                counter /= operation.number;
                manage_coins(counter);
                if (counter <= 0)
                {
                    gamerun = false;
                    rb.velocity = Vector3.zero;
                    UiManager.instance.show_lose();
                    UiManager.instance.counter_ui(counter);
                }
                else
                {
                    UiManager.instance.counter_ui(counter);
                }


            }
            else if(operation.type == type_operation.taxes)
            {
                // Removes a percentage: 4 through a gate of 25 loses 1, leaving 3.
                counter -= (counter * operation.number) / 100;
                manage_coins(counter);

                if (counter <= 0)
                {
                    gamerun = false;
                    rb.velocity = Vector3.zero;
                    UiManager.instance.show_lose();
                    UiManager.instance.counter_ui(counter);
                }
                else
                {
                    UiManager.instance.counter_ui(counter);
                }

            }
            else if(operation.type == type_operation.rdm_taxes)
            {
                // Adds the same kind of percentage instead: 4 through a gate of 25 becomes 5.
                counter += (counter * operation.number) / 100;
                print("rdm taxes  " + counter);
                manage_coins(counter);
                UiManager.instance.counter_ui(counter);

            }
            else if(operation.type == type_operation.fls)
            {
                // fls takes away a flat 2 units and tr adds a flat 2, both without the /100
                // scaling.
                counter -= 2;
                manage_coins(counter);

                if (counter <= 0)
                {
                    gamerun = false;
                    rb.velocity = Vector3.zero;
                    UiManager.instance.show_lose();
                    UiManager.instance.counter_ui(counter);
                }
                else
                {
                    UiManager.instance.counter_ui(counter);
                }

            }
            else if(operation.type == type_operation.tr)
            {
                counter += 2;
                manage_coins(counter);
                print("rdm taxes  " + counter);
                UiManager.instance.counter_ui(counter);

            }
            // Marks the gate spent, along with its linked other_collider when one is set, so that
            // one cannot fire either.
            operation.active = false;
            if(operation.other_collider != null)
            {
                operation.other_collider.active = false;
            }
            
        }
    }
    public void Finish()
    {
        
        // Puts timeScale back to 1 so the drop timer and physics run at normal speed.
        Time.timeScale = 1;
        // Banks the counter before the multiplier hits in coinControl add to it.
        UiManager.instance.increase_total_money(counter);
        UiManager.instance.increase_money(counter);
        UiManager.instance.hide_counter();
        // The coroutine clears gamerun before the rest of this method runs; is_final follows one
        // second later.
        StartCoroutine(finish_animation());

        rb.velocity = Vector3.zero;

        // Whole units become random pairs or quads, as in manage_coins, but cnt is only checked
        // before each group, so the list can reach 44 coins.
        int cnt_final = (int)counter;
        int cnt = 0;
        
        for (int i = 0; i < cnt_final; i++)
        {
            int which_coin = Random.Range(0, 2);
            if (cnt <= 40)
            {
                if (which_coin == 0)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        GameObject gm = instantiate_by_type(GameManager.instance.getactivSkin() , 0);
                        list_coin_finish.Add(gm);
                        cnt++;
                    }
                }
                else if (which_coin == 1)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        GameObject gm = instantiate_by_type(GameManager.instance.getactivSkin() , 1);
                        list_coin_finish.Add(gm);
                        cnt++;
                    }
                }
            }

        }
        // Example: 2.3 leaves a remainder near 0.3, which spawns a 0.25 coin and then a 0.05 coin;
        // the 0.04 threshold absorbs float error.
        float counter_rest_final = counter % 1;
        while (counter_rest_final > 0.04f)
        {
            // Remainder coins also stop once cnt reaches the number of stack slots.
            if (cnt >= coins_pos.Count)
            {
                break;
            }
            if (cnt <= 40)
            {
                if (counter_rest_final >= 0.25f)
                {
                    GameObject gm = instantiate_by_type(GameManager.instance.getactivSkin() , 1);
                    list_coin_finish.Add(gm);
                    counter_rest_final -= 0.25f;
                }
                else if (counter_rest_final >= 0.04f)
                {
                    GameObject gm = instantiate_by_type(GameManager.instance.getactivSkin() , 2);
                    list_coin_finish.Add(gm);
                    counter_rest_final -= 0.05f;
                }
            }
            cnt++;
            print(counter_rest_final);
        }


        shuffle_list_list_coin_finish();

        // Slots start 22 units above the column origin and rise 4.5 each, with at most 40 of them.
        float generate_pos_coin = 22;

        if(cnt >= 40)
        {
            cnt = 40;
        }
        for(int i = 0;i < cnt;i++)
        {
            Vector3 locPos = Vector3.zero;
            locPos.y = generate_pos_coin;
            generate_pos_coin += 4.5f;
            pos_pref.transform.localPosition = locPos;
            Instantiate(pos_pref, pos_coin_finish.transform);

        }
        // Only as many coins as there are slots are placed in the column.
        int cnt_pos_coin =  pos_coin_finish.transform.childCount;

        for(int i = 0;i < cnt_pos_coin;i++)
        {
            list_coin_finish[i].transform.SetParent(pos_coin_finish.transform.GetChild(i));
            list_coin_finish[i].transform.localPosition = Vector3.zero;
            // Coins are enlarged and set to a world rotation of 90 degrees about y.
            list_coin_finish[i].transform.localScale = new Vector3(1.15f, 1.15f, 1.15f);

            list_coin_finish[i].transform.rotation = Quaternion.Euler(0, 90, 0);
        }


        



    }
    /// <summary>
    /// Destroys the old stack and spawns a random pair or quad of coins for each whole unit of nbr,
    /// then 0.25 and 0.05 coins for the fraction. The total is capped at coins_pos.Count. A
    /// negative nbr spawns nothing.
    /// </summary>
    public void manage_coins(float nbr)
    {
        for(int i = 0;i < list_coins.Count;i++)
        {
            Destroy(list_coins[i]);
        }
        list_coins.Clear();
        int counter_final = (int)nbr;

    
        // This local shadows the field and counts the coins spawned.
        int counter = 0;
        for (int i = 0; i < counter_final; i++)
        {
            int which_coin = Random.Range(0, 2);
            if (which_coin == 0)
            {
                for (int j = 0; j < 2; j++)
                {
                    if (counter >= coins_pos.Count)
                    {
                        break;
                    }
                    GameObject gm = instantiate_by_type(GameManager.instance.getactivSkin() , 0);
                    list_coins.Add(gm);
                    counter++;
                }
            }
            else if (which_coin == 1)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (counter >= coins_pos.Count)
                    {
                        break;
                    }
                    GameObject gm = instantiate_by_type(GameManager.instance.getactivSkin() , 1);
                    list_coins.Add(gm);
                    counter++;
                }
            }

        }
        float counter_rest = nbr % 1;
        while (counter_rest > 0.04f)
        {
            if (counter >= coins_pos.Count)
            {
                break;
            }
            if (counter_rest >= 0.25f)
            {
                GameObject gm = instantiate_by_type(GameManager.instance.getactivSkin() , 1);
                list_coins.Add(gm);
                counter_rest -= 0.25f;
            }
            else if (counter_rest >= 0.04f)
            {
                GameObject gm = instantiate_by_type(GameManager.instance.getactivSkin() , 2);
                list_coins.Add(gm);
                counter_rest -= 0.05f;
            }
            counter++;
            print(counter_rest);
        }
        // The shuffle randomizes which slot each coin gets, so the coin kinds mix across the
        // stack.
        shuffle_list();

        for(int i = 0;i < list_coins.Count;i++)
        {
            list_coins[i].transform.SetParent(coins_pos[i].transform);
            list_coins[i].transform.localPosition = Vector3.zero;
        }
    }
    /// <summary>
    /// Fisher–Yates shuffle: the integer Random.Range excludes its upper bound, so each index swaps
    /// with itself or a later one.
    /// </summary>
    void shuffle_list()
    {
        for(int i = 0; i < list_coins.Count;i++)
        {
            GameObject temp = list_coins[i];
            int randomIndex = Random.Range(i, list_coins.Count);
            list_coins[i] = list_coins[randomIndex];
            list_coins[randomIndex] = temp;
        }
    }
    /// <summary>
    /// The same shuffle, applied to the finish coins.
    /// </summary>
    void shuffle_list_list_coin_finish()
    {
        for(int i = 0; i < list_coin_finish.Count;i++)
        {
            GameObject temp = list_coin_finish[i];
            int randomIndex = Random.Range(i, list_coin_finish.Count);
            list_coin_finish[i] = list_coin_finish[randomIndex];
            list_coin_finish[randomIndex] = temp;
        }
    }

    /// <summary>
    /// Switches the camera to its finish mode and stops the runner, then starts the drops after one
    /// second.
    /// </summary>
    IEnumerator finish_animation()
    {
        CamFollow cam = FindObjectOfType<CamFollow>();
        gamerun = false;
        cam.is_final = true;
        cam.is_active = false;

        yield return new WaitForSeconds(1f);
        is_final = true;
        // With no finish coins there is nothing to drop, so the round ends here.
        if (list_coin_finish.Count == 0)
        {
            win_final();
        }

    }
    /// <summary>
    /// Shows the win screen once cnt_total reaches fmax; fmax is 40 when there are at least 40
    /// finish coins and the number of finish coins otherwise, so every coin gets its hit.
    /// </summary>
    public void win_final()
    {
        cnt_total++;
        int fmax = list_coin_finish.Count;
        if(list_coin_finish.Count >= 40)
        {
            fmax = 40;
        }
        if(cnt_total >= fmax)
        {
            is_final = false;
            UiManager.instance.show_win();
        }
    }
    /// <summary>
    /// nbr_coin picks the skin array (0–5) and index_coin the prefab in it; any other skin number
    /// returns null.
    /// </summary>
    public GameObject instantiate_by_type(int nbr_coin , int index_coin)
    {
        GameObject gm = null;
        if(nbr_coin == 0)
        {
            gm = Instantiate(coin_pref[index_coin]);
        }
        else if(nbr_coin == 1)
        {
            gm = Instantiate(coin_pref2[index_coin]);
        }
        else if(nbr_coin == 2 )
        {
            gm = Instantiate(coin_pref3[index_coin]);
        }
        else if(nbr_coin == 3)
        {
            gm = Instantiate(coin_pref4[index_coin]);
        }
        else if(nbr_coin == 4)
        {
            gm = Instantiate(coin_pref5[index_coin]);
        }
        else if(nbr_coin == 5)
        {
            gm = Instantiate(coin_pref6[index_coin]);
        }
        return gm;
    }
}
