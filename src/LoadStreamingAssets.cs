/*
 * Reads a file from the local data path through the shared ThreadFileCtrl, polls each frame until
 * the read finishes, copies the bytes and decodes them into a new texture that goes to the
 * callback. The controller is fetched from GameSystem on first use.
 */
using UnityEngine;
using System.Collections;

public class LoadStreamingAssets
{
    //---------------------------------------------------------------
    // private     メンバ変数
    //---------------------------------------------------------------
    private ThreadFileCtrl                  thread_file_ctrl_   = null;

    //---------------------------------------------------------------
    // Use         メソッド
    //---------------------------------------------------------------
    public IEnumerator ReadTextureOnStreamingAssets(string file_path, string file_name, System.Action<Texture2D> call_back)
    {
        // Only file_path is appended to the local path; file_name is passed separately to the
        // read.
        string path = UtilityIO.getLocalPath() + file_path;
        // The 1x1 size is a starting size; LoadImage replaces it with the image's own size.
        Texture2D texture = new Texture2D(1, 1);

        if(thread_file_ctrl_ == null)
        {
            thread_file_ctrl_ = GameSystem.instance.thread_file_ctrl;
        }

        ThreadFile thread_file = thread_file_ctrl_.FileReadBytes(path, file_name);

        while(true)
        {
            if ( thread_file.is_end ) break;

            yield return null;
        }

        byte[] tex_bytes = new byte[thread_file.bytes.Length];
        System.Buffer.BlockCopy(thread_file.bytes, 0, tex_bytes, 0, thread_file.bytes.Length);

        texture.LoadImage(tex_bytes);
        call_back(texture);
    }
}
