/*
 * Formats a boxed float stat as seconds with three decimals, like 1.500s.
 */
using UnityEngine;

public class FloatTimeFormat : StatFormatter
{
    public FloatTimeFormat()
    {
    }

    public string format(System.Object stat)
    {
        float time = (float)stat;
        
        return time.ToString("n3") + "s";
    }
}
