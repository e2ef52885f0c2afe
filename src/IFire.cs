/// <summary>
/// Something fire can burn: its resistance is worn down first, then the damage counts.
/// </summary>
public interface IFire
{
    void DealFireDamage(float damage);
    float FireResistance { get; set; }
}
