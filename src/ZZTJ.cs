/*
 * Steps a page index by n, clamps it to 0 to 6, and shows only that child of tj. For example,
 * index 6 plus 1 stays at 6. tj needs at least index + 1 children.
 */
using UnityEngine;

    public class ZZTJ : MonoBehaviour
    {
        public int index;
        public Transform tj;
        public void RefreshIndex(int n=1)
        {
            index = index + n;

            index = Mathf.Clamp(index, 0, 6);

            for (int i = 0; i < tj.childCount; i++)
            {
                tj.GetChild(i).gameObject.SetActive(false);
            }

            tj.GetChild(index).gameObject.SetActive(true);
        }
    }
