/*
 * Holds UI references and state for a story download; the logic here returns early from
 * PlotDownload while downLoading is set and clears that flag in DownLoadErr.
 */
using UnityEngine;


public class PlotDownLoad
{
    UISlider ProgressSlider;
    UILabel ProgressLabel;
    UILabel ProgressText;
    float curProgress;
    bool downLoading;
    WWW www;

    /// <summary>
    /// 资源下载
    /// </summary>
    void PlotDownload()
    {
        if (downLoading)
        {
            return;
        }
    }


    void DownLoadErr(string show, byte id)
    {
        downLoading = false;
    }
    /// <summary>
    /// UI初始化
    /// </summary>
    void InitDownLoadUI(byte id)
    {

    }

    void UpdateProgress(float progress)
    {

    }
}
