using UnityEngine;
using Xunit;

public class RunTests : Scene
{
    [Fact]
    public void J1_start_shows_half_a_unit_and_the_tap_sets_the_runner_going()
    {
        Host.Play(0.1f);
        Assert.Equal("0.50", UiManager.instance.counter_text.text);
        Assert.Equal(new[] { coin_type.coin_25, coin_type.coin_25 }, player.list_coins.ConvertAll(c => c.GetComponent<coinControl>().type));
        Assert.Equal(0, player.transform.position.z);
        UiManager.instance.start_game();
        Host.Play(0.5f);
        Assert.False(UiManager.instance.start_panel.activeSelf);
        Assert.Equal(5, player.transform.position.z, 2);
    }
}
