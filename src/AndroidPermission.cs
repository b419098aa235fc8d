/*
 * Bridges Unity to a native Android Java class that checks and requests runtime permissions.
 * IsPermitted asks the class directly and returns its answer. RequestPremission stores a target
 * object and method name, then starts the native request. The answer arrives later through
 * CallbackPermit, which forwards it as a bool to that stored target. Only one target is kept, so a
 * second request made before the first answer replaces the first target.
 */
using System;
using UnityEngine;

public class AndroidPermission : MonoBehaviour
{
    private string PackageClassName = "com.zaltevik.RequestPermission";

    private string callbackFuncName = string.Empty;

    private GameObject callbackObject;

    private AndroidJavaClass permissionManager;

    private void Awake()
    {
    }

    public bool IsPermitted(string permission)
    {
        AndroidJavaClass androidJavaClass = new AndroidJavaClass(this.PackageClassName);
        if (androidJavaClass == null)
        {
            UnityEngine.Debug.Log("AndroidPermission.IsPermitted not permissionManager!!");
            return true;
        }
        UnityEngine.Debug.Log("AndroidPermission.IsPermitted get permissionManager!!");
        // Callers pass the short name, so "CAMERA" is checked as "android.permission.CAMERA".
        return androidJavaClass.CallStatic<bool>("hasPermission", new object[]
        {
            "android.permission." + permission
        });
    }

    public void RequestPremission(string permission, GameObject obj, string funcName)
    {
        // The target is stored before the native call so that CallbackPermit has somewhere to send
        // the answer.
        this.callbackObject = obj;
        this.callbackFuncName = funcName;
        AndroidJavaClass androidJavaClass = new AndroidJavaClass(this.PackageClassName);
        androidJavaClass.CallStatic("requestPermission", new object[]
        {
            "android.permission." + permission
        });
    }

    public void CallbackPermit(string str)
    {
        UnityEngine.Debug.Log("AndroidPermission.CallbackPermit:" + str);
        bool arg = true;
        // Any reply other than exactly "OK", such as "ok" or "NG", is reported as false.
        if (str.CompareTo("OK") != 0)
        {
            arg = false;
        }
        if (this.callbackObject != null)
        {
            // Invokes the method named in RequestPremission on the stored object, passing the
            // bool.
            this.callbackObject.SendMessage(this.callbackFuncName, arg);
        }
    }
}
