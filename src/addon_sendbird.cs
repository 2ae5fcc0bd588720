using System.Collections.Generic;
using UnityEngine;

// SendBird 채팅 : 연결 상태와 받은 메시지 (ver는 새 메시지가 올 때마다 오름)
public class addon_sendbird : MonoBehaviour
{
    public class Message
    {
        public string text;
    }

    public bool isConnected { get; private set; }
    /// <summary>
    /// Read-only from outside; only this class can change isConnected or ver.
    /// </summary>
    public int ver { get; private set; }
    public List<Message> list_message = new List<Message>();
}
