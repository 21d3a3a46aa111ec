/*
 * Logs a message, with its number appended in brackets, as an error.
 */
using UnityEngine;

/// <summary>
/// 报错：把消息和编号作为错误输出
/// </summary>
public class LogError
{
    public LogError(string message, int number, Object context = null)
    {
        Debug.LogError(message + " (" + number + ")", context);
    }
}
