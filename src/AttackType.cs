/// <summary>
/// 攻击类型
/// </summary>
public enum AttackType
{
    NormalAttack,
    RepelAttack,
    FlyAttack,
    HappyAttack,
    LoveAttack,
    CatchAttack
}
