/*
 * Plays the runner through the shared scene and checks the counter and the coin stack built from
 * it, as the run starts, steers and passes pickups, gates and hazards, then at the finish with its
 * tip panel, coin column and drop zones. Most cases place a trigger on the runner with Touch or
 * Gate and advance a frame, so the next physics step handles it. The counter drives the displayed
 * text with two decimals, the lose panel once it reaches zero or below, and the money saved in
 * PlayerPrefs at the end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : Scene
{
    [Fact]
    public void start_shows_half_a_unit_and_the_tap_sets_the_runner_going()
    {
        Host.Play(0.1f);
        // The counter starts at 0.50, shown as two coin_25 stack coins. After start_game, half a
        // second moves the runner to z 5.
        Assert.Equal("0.50", ui.counter_text.text);
        Assert.Equal(new[] { coin_type.coin_25, coin_type.coin_25 }, player.list_coins.ConvertAll(c => c.GetComponent<coinControl>().type));
        Assert.Equal(0, player.transform.position.z);
        ui.start_game();
        Host.Play(0.5f);
        Assert.False(ui.start_panel.activeSelf);
        Assert.Equal(5, player.transform.position.z, 2);
    }

    [Fact]
    public void dragging_steers_within_13_and_narrows_the_stack_at_either_edge()
    {
        player.speed_player = 0;
        Host.Frame();
        ui.start_game();
        // With speed 0 only x changes. Going from 13 to 1, the −600 drag moves 12 units, so the
        // 800 drag from 0 would reach 16 and is held at 13. At either edge the stack narrows to
        // 0.5.
        Program.Drag(800, 8);
        Assert.Equal(13, player.transform.position.x);
        Assert.Equal(0.5f, player.coins_parent.transform.localScale.x);
        Program.Drag(-600, 6);
        Assert.Equal(1, player.transform.position.x, 3);
        Assert.Equal(1, player.coins_parent.transform.localScale.x);
        Program.Drag(-1400, 7);
        Assert.Equal(-13, player.transform.position.x);
        Assert.Equal(0.5f, player.coins_parent.transform.localScale.x);
    }

    [Fact]
    public void pickups_add_their_value_rebuild_the_stack_and_are_destroyed()
    {
        Host.Frame();
        ui.start_game();
        Host.Play(2.1f);
        // After 2.1 s of running the counter reads 1.75. The pickup placed at z 35.5 adds 0.05 to
        // make 1.80, the object named coin is destroyed, and the stack is rebuilt.
        Assert.Equal("1.75", ui.counter_text.text);
        Transform model = player.list_coins[0].transform.GetChild(0);
        Assert.True(model.rotation.eulerAngles.x > 0);
        player.transform.position = new Vector3(-6, 0, 35.5f);
        Host.Play(0.1f);
        Assert.Equal("1.80", ui.counter_text.text);
        Assert.Null(GameObject.Find("coin"));
        Assert.Contains(player.list_coins.Count, new[] { 6, 8 });
    }

    [Fact]
    public void the_stack_holds_pairs_or_quads_per_unit_and_the_fraction_in_small_coins_capped_by_the_slots()
    {
        Host.Frame();
        // For 2.3, exactly one coin_5 is expected along with 5, 7 or 9 other coins, each parented
        // to a slot in coins_pos. A counter of 30 hits the cap of 20 coins, and a negative counter
        // empties the stack.
        player.manage_coins(2.3f);
        coin_type[] types = player.list_coins.Select(c => c.GetComponent<coinControl>().type).ToArray();
        Assert.Equal(1, types.Count(t => t == coin_type.coin_5));
        Assert.Contains(types.Count(t => t != coin_type.coin_5), new[] { 5, 7, 9 });
        Assert.All(player.list_coins, c => Assert.Contains(c.transform.parent.gameObject, player.coins_pos));
        player.manage_coins(30);
        Assert.Equal(20, player.list_coins.Count);
        player.manage_coins(-1);
        Assert.Empty(player.list_coins);
    }

    [Theory]
    [InlineData(type_operation.increase, 50, 0.5f, 1f)]
    [InlineData(type_operation.decrease, 20, 0.5f, 0.3f)]
    [InlineData(type_operation.multi, 3, 0.5f, 1.5f)]
    [InlineData(type_operation.div, 2, 0.5f, 0.25f)]
    [InlineData(type_operation.taxes, 25, 4f, 3f)]
    [InlineData(type_operation.rdm_taxes, 25, 4f, 5f)]
    [InlineData(type_operation.tr, 0, 0.5f, 2.5f)]
    [InlineData(type_operation.fls, 0, 3f, 1f)]
    public void each_gate_works_once(type_operation type, int number, float start, float expected)
    {
        Host.Frame();
        player.counter = start;
        OperationType gate = Gate(type, number);
        Host.Frame();
        // Worked rows: increase 50 takes 0.5 to 1, decrease 20 takes 0.5 to 0.3, taxes 25 takes 4
        // to 3 and rdm_taxes 25 takes 4 to 5. tr adds 2 and fls subtracts 2, with number 0.
        Assert.Equal(expected, player.counter, 4);
        Assert.Equal(expected.ToString("0.00"), ui.counter_text.text);
        Assert.False(gate.active);
        Assert.False(ui.lose_panel.activeSelf);
        // Moving the spent gate away and back over the runner must leave the counter unchanged.
        gate.transform.position = new Vector3(0, 50, 0);
        Host.Frame();
        gate.transform.position = player.transform.position;
        Host.Frame();
        Assert.Equal(expected, player.counter, 4);
    }

    [Fact]
    public void a_linked_gate_is_spent_with_its_pair_and_a_random_gate_is_tr_or_fls()
    {
        Host.Frame();
        OperationType left = Gate(type_operation.multi, 4);
        OperationType right = Gate(type_operation.decrease, 100);
        right.transform.position = new Vector3(6, 0, 0);
        left.other_collider = right;
        OperationType[] random = Enumerable.Range(0, 30).Select(i => Gate(type_operation.random, 0)).ToArray();
        random.ToList().ForEach(g => g.transform.position = new Vector3(0, 50, 0));
        Host.Frame();
        // The left ×4 gate turns 0.5 into 2 and spends its linked right gate, so moving the right
        // gate onto the runner does nothing.
        Assert.Equal(2, player.counter);
        right.transform.position = player.transform.position;
        Host.Frame();
        Assert.Equal(2, player.counter);
        // All thirty random gates are kept far away, and each is expected to become tr or fls,
        // with both kinds appearing.
        Assert.Equal(new[] { type_operation.tr, type_operation.fls }, random.Select(g => g.type).Distinct().OrderBy(t => t));
    }

    [Theory]
    [InlineData(type_operation.decrease, 50, 0.5f)]
    [InlineData(type_operation.div, 2, 0f)]
    [InlineData(type_operation.taxes, 100, 0.5f)]
    [InlineData(type_operation.fls, 0, 0.5f)]
    public void a_counter_at_or_below_zero_loses(type_operation type, int number, float start)
    {
        Host.Frame();
        ui.start_game();
        player.counter = start;
        Gate(type, number);
        Host.Frame();
        // Reaching zero or below shows the lose panel, stops gamerun and zeroes the velocity: 0.5
        // − 0.5, 0 / 2, a 100 tax and fls taking 2 from 0.5 all lose.
        Assert.True(ui.lose_panel.activeSelf);
        Assert.False(player.gamerun);
        Assert.Equal(Vector3.zero, player.rb.velocity);
    }

    [Theory]
    [InlineData("barrell", true)]
    [InlineData("wall", true)]
    [InlineData("devil", true)]
    [InlineData("devil", false)]
    public void hazards_and_an_active_devil_stop_the_run(string tag, bool active)
    {
        Host.Frame();
        ui.start_game();
        Host.Frame();
        GameObject hazard = Touch(tag);
        DevilEnemy devil = hazard.AddComponent<DevilEnemy>();
        devil.active = active;
        devil.anim = hazard.AddComponent<Animator>();
        Host.Frame();
        // With DevilEnemy active, touching the object stops the run and z velocity is 0, and only
        // the devil tag also sets the animator state to attack. The inactive devil leaves the run
        // going.
        Assert.Equal(active, ui.lose_panel.activeSelf);
        Assert.Equal(!active, player.gamerun);
        Assert.Equal(active, player.rb.velocity.z == 0);
        Assert.Equal(tag == "devil" && active ? "attack" : null, devil.anim.state);
    }

    [Fact]
    public void the_finish_waits_on_the_tip_panel_then_banks_the_counter_and_builds_the_column()
    {
        Host.Frame();
        ui.start_game();
        player.counter = 2.5f;
        Touch("finish");
        Host.Play(1);
        // Within a second the tip panel is up, timeScale is 0 and the runner is held at z 0.2.
        Assert.True(ui.tip_panel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0.2f, player.transform.position.z, 3);
        ui.tip_continue();
        Host.Frame();
        Assert.Equal(1, Time.timeScale);
        Assert.False(ui.counter_text.gameObject.activeSelf);
        Assert.Equal("2.50", ui.money_text.text);
        Assert.Equal(2.5f, PlayerPrefs.GetFloat("money"));
        Assert.Equal(new Vector3(0, 30, 40), Object.FindObjectOfType<CamFollow>().transform.position);
        Transform column = player.pos_coin_finish.transform;
        Assert.Equal(player.list_coin_finish.Count, column.childCount);
        // tip_continue restores time and banks 2.5 into money. The column gets one slot per finish
        // coin, starting at local y 22 and rising by 4.5.
        Assert.Equal(new[] { 22f, 26.5f, 31f }, Enumerable.Range(0, 3).Select(i => column.GetChild(i).localPosition.y));
        Assert.All(player.list_coin_finish, c => Assert.Equal(column, c.transform.parent.parent));
    }

    [Fact]
    public void the_finish_column_has_at_most_40_slots()
    {
        Finish(30);
        Assert.Equal(40, player.pos_coin_finish.transform.childCount);
        // A counter of 30 would need more slots, but the column stops at 40, with the last slot at
        // 22 + 39 × 4.5 = 197.5.
        Assert.Equal(22 + 39 * 4.5f, player.pos_coin_finish.transform.GetChild(39).localPosition.y);
    }

    [Theory]
    [InlineData(2f)]
    [InlineData(30f)]
    public void coins_drop_into_the_zones_until_the_win(float counter)
    {
        Finish(counter);
        int hits = System.Math.Min(player.list_coin_finish.Count, 40);
        Program.Drag(450, 9, false);
        Assert.Equal(9, player.pos_coin_finish.transform.position.x, 3);
        Host.Play(0.8f);
        // The column is dragged to x 9, and after 0.8 s cnt_lis_finish is 4.
        Assert.Equal(4, player.cnt_lis_finish);
        for (int i = 0; i < 2000 && !ui.win_panel.activeSelf; i++) Host.Frame();
        Assert.True(ui.win_panel.activeSelf);
        Assert.Equal(hits, player.cnt_total);
        // Each coin up to the 40-slot cap hits a zone and adds between 1.25 and 2.5, so 10 hits
        // would add 12.5 to 25. The total is saved to money and shown with two decimals.
        Assert.InRange(player.counter - counter, 1.25f * hits - 0.01f, 2.5f * hits + 0.01f);
        Assert.Equal(player.counter, PlayerPrefs.GetFloat("money"), 3);
        Assert.Equal(player.counter.ToString("0.00"), ui.total_text.text);
    }

    [Fact]
    public void a_completed_double_video_makes_the_next_coin_pay_twice()
    {
        Host.Frame();
        player.counter = 1.5f;
        Touch("finish");
        Host.Frame();
        ui.tip_double();
        // tip_double plays a rewarded video and sets IsDouble to 1. tip_continue then builds the
        // finish coins with exactly one Nums of 2 and resets IsDouble to 0.
        Assert.Equal(1, Shown("rewarded video"));
        Assert.Equal(1, PlayerPrefs.GetInt("IsDouble"));
        ui.tip_continue();
        Assert.Equal(1, player.list_coin_finish.Count(c => c.GetComponent<coinControl>().Nums == 2));
        Assert.Equal(0, PlayerPrefs.GetInt("IsDouble"));
    }
}
