// Stand-in for the Photon networking plug-in: the calls the scripts make. The game runs offline and
// no object carries a PhotonView; RPC runs the method on its own object.
using System;
using UnityEngine;

public enum PhotonTargets { AllBuffered }

[AttributeUsage(AttributeTargets.Method)]
public sealed class PunRPCAttribute : Attribute { }

public class PhotonView : MonoBehaviour
{
    public bool isMine = true;

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        SendMessage(methodName, parameters.Length > 0 ? parameters[0] : null);
    }
}

public static class PhotonNetwork
{
    public static void Destroy(GameObject targetGo) { UnityEngine.Object.Destroy(targetGo); }
}
