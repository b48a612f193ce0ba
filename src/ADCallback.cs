/*
 * Callbacks an ad provider calls around a video, each passing an int.
 */
using UnityEngine;






public interface ADCallback
{


    void onVideoComplete(int i);

    void onVideoFailed(int i);

    void onVideoClose(int i);

    void onVideoShow(int i);

}
