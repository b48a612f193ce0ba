/// <summary>
/// Coin kinds, worth 0.5, 0.25 and 0.05 units on pickup.
/// </summary>
public enum coin_type
{
    coin_50,
    coin_25,
    coin_5
}
