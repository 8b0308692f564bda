using UnityEngine;

/// <summary>
/// 结算界面上的称号
/// </summary>
public class Title : MonoBehaviour
{
}
