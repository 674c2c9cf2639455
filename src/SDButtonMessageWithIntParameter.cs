/*
 * On click, calls functionName on the target's components with the inspector-set buttonNumber as
 * its single argument. Unity logs an error if no component receives it.
 */
using UnityEngine;

public class SDButtonMessageWithIntParameter : MonoBehaviour
{
    [SerializeField] private GameObject target;
    [SerializeField] private string functionName;

    [SerializeField] private int buttonNumber;
	
	private void OnClick ()
	{
	    target.SendMessage(functionName, buttonNumber);
	}
}
