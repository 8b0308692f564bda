namespace MyAttackSystem
{
}
