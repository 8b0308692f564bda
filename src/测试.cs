/*
 * Holds an assigned material; Start and Update are empty.
 */
using UnityEngine;

public class 测试 : MonoBehaviour
{
    public Material twinkleMaterial;
    private void Start()
    {

    }

    private void Update()
    {
        
    }
}
