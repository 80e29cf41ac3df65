/*
 * Relays a method name via SendMessage to every script on objectToSend.
 */
using UnityEngine;

public class AnimSendCallback : MonoBehaviour
{
    public GameObject objectToSend;

    public void animSendMessage(string methodName)
    {
        objectToSend.SendMessage(methodName);
    }
}
