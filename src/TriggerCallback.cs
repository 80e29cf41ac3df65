/*
 * Forwards any trigger entry to a configured object as a named message, passing objReturn as the
 * argument when one was given; a missing receiver is ignored.
 */
using UnityEngine;

public class TriggerCallback : MonoBehaviour
{
    public GameObject callbackObject;
    public string methodName = string.Empty;
    Object objReturn;

    public void Setup(GameObject cbObj, string mdName, Object objRet)
    {
        callbackObject = cbObj;
        methodName = mdName;
        objReturn = objRet;
    }

    void OnTriggerEnter()
    {
        if (objReturn) { callbackObject.SendMessage(methodName, objReturn, SendMessageOptions.DontRequireReceiver); }
        else {  callbackObject.SendMessage(methodName, SendMessageOptions.DontRequireReceiver); }
    }
}
