/// <summary>
/// Gate kinds that Player.OnTriggerEnter matches to change the counter.
/// </summary>
public enum type_operation
{
    increase,
    decrease,
    multi,
    div,
    random,
    tr,
    fls,
    rdm_taxes,
    taxes
}
