/*
 * Restores unit scale on each enable; Deactive switches the object off.
 */
using UnityEngine;

public class Deativation : MonoBehaviour
{

    void OnEnable()
    {
        transform.localScale = new Vector3(1f, 1f, 1f);
    }



    void Deactive()
    {
        gameObject.SetActive(false);
    }

}
