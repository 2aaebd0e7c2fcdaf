/*
 * Callback receiving a download result's key, destination file, state and error.
 */
using UnityEngine;

namespace selneRo.RemoteScript
{
    interface CHttpCB
    {
        void onDownloadResult(string key,string dstFile,int state,string error);
    }
}
