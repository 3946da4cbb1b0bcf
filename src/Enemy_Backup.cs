/*
 * Declares an empty MonoBehaviour; attaching it adds no behaviour to its object.
 */
using UnityEngine;

public class Enemy_Backup : MonoBehaviour {

}
