/*
 * Picks a static quality tier from device system memory and graphics memory, computing it lazily
 * on the first read of CurrentQuality and caching it through hasInit. SetQualityByScreenWidth instead sets the tier from
 * screen width and can be called at any time.
 */
using UnityEngine;

public class QualityManager
{
    static Quality currentQuality = Quality.Low;
    public static Quality CurrentQuality
    {
        get
        {
            // Detection runs only once, but hasInit is public, so clearing it makes the next read
            // detect again.
            if (!hasInit)
            {
                DetectQuality();

            }
            return QualityManager.currentQuality;
        }
    }
    public static bool hasInit;
    static void DetectQuality()
    {
        hasInit = true;
        Quality memoryQ = GetMemoryQuality();
        Quality GMemoryQ = GetGMemoryQuality();
        // When the graphics memory tier compares below the system memory tier, the result is
        // derived from the memory tier; otherwise the memory tier is kept unchanged.
        if (GMemoryQ < memoryQ)
        {
            currentQuality = memoryQ - 100;
        }
        else
        {
            currentQuality = memoryQ;
        }
        Debug.Log(currentQuality.ToString());
        Debug.Log("Quality :" + currentQuality);
        Debug.Log("Mem: " + SystemInfo.systemMemorySize);
        Debug.Log("Graphic Mem :" + SystemInfo.graphicsMemorySize);
    }


    public static Quality GetMemoryQuality()
    {
        int memory = SystemInfo.systemMemorySize;
        if (memory < 300)
        {
            return Quality.Worst;
        }
        if (memory < 500)
        {
            return Quality.Low;
        }
        if (memory < 900)
        {
            return Quality.Medium;
        }
        return Quality.High;
    }

    public  static Quality GetGMemoryQuality()
    {

        int memory = SystemInfo.graphicsMemorySize;
        if (memory < 128)
        {
            return Quality.Worst;
        }
        if (memory < 130)
        {
            return Quality.Low;
        }
        if (memory < 300)
        {
            return Quality.Medium;
        }
        return Quality.High;
    }
    /// <summary>
    /// SetQualityByScreenWidth does not set hasInit, so if CurrentQuality has not been read yet, its first read runs
    /// DetectQuality and replaces this value. For example, a width of 900 gives Medium.
    /// </summary>
    public  static void SetQualityByScreenWidth()
    {
        if(Screen.width<800)
        {
            currentQuality = Quality.Low;
        }else if(Screen.width<1000)
        {
            currentQuality = Quality.Medium;
        }else
        {
            currentQuality = Quality.High;
        }
        Debug.Log("[Set Quality] "+currentQuality.ToString());
    }
}
