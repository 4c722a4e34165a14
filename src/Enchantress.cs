/// <summary>
/// Mage that sets its ID, runs base initialization, and plays a magic-missile sound after each base
/// attack.
/// </summary>
public class Enchantress: Mage
{
    public Enchantress()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Enchantress;

        base.Init();

    }

    protected override void ProcessAttack()
    {
        base.ProcessAttack();
        SoundManager.instance.playSound("magicmissile",1f);
    }    

}
