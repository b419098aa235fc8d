/*
 * Deploys one texture by encoding it to PNG on the calling thread, queueing the write under its
 * name, and polling each frame until the write finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TextureDeployer : AssetDeployerBase<Texture2D>
{
    protected override IEnumerator DeployProcess(Texture2D asset, string folder_path)
    {
        byte[] encoded = asset.EncodeToPNG();
        var task = thread_file_ctrl.FileWriteBytes(folder_path, asset.name, encoded);

        while(task.is_end == false)
        {
            yield return null;
        }
    }
}
