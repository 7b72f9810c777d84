/*
 * Queues decoded messages from the receive thread and dispatches them by name on the thread that
 * calls Update. Each Update hands out at most 30 messages, oldest first. A message goes to its
 * persistent listeners in eventDict, then to any one-shot listeners in oneDict, which are removed
 * after they run once. All listeners for a name are combined into one multicast delegate, and
 * removing the last one removes the key.
 */
using System;
using System.Collections.Generic;

public class MsgDistribution
{
    public List<Protoco> myList = new List<Protoco>();
    /// <summary>
    /// This caps dispatch per Update: a backlog of 75 messages takes three calls, handling 30, 30
    /// and then 15.
    /// </summary>
    private int num = 30;//每帧派发的协议数目。


    public delegate void Delegate(Protoco pro);//委托函数类型。
    private Dictionary<string, Delegate> eventDict = new Dictionary<string, Delegate>();
    private Dictionary<string, Delegate> oneDict = new Dictionary<string, Delegate>();


    public void Update()//与派发器的更新方法。分派出去【30】个协议。
    {
        for (int i = 0; i < num; i++)
        {
            if (myList.Count > 0)
            {
                // The head is read under the lock and dispatched outside it, so a listener may
                // safely trigger enqueueing from the receive thread.
                Protoco head;
                lock (myList)
                {
                    head = myList[0];
                }
                DispactMsgEvent(head);
                lock (myList)
                {
                    myList.RemoveAt(0);
                }
            }
            else
            {
                break;
            }
        }
    }


    public void DispactMsgEvent(Protoco pro)//分派
    {
        string name = pro.GetName();
        // A message whose name has no listener is dropped without any effect.
        if (eventDict.ContainsKey(name))
        {
            eventDict[name](pro);
        }
        if (oneDict.ContainsKey(name))
        {
            oneDict[name](pro);
            // The key is removed after the call returns, so a one-shot listener that the callback
            // adds under the same name is removed as well.
            oneDict[name] = null;
            oneDict.Remove(name);
        }

    }
    //添加另一种监听事件的方法
    public void AddLister(string name, Delegate cb)
    {
        // Adding the same delegate twice subscribes it twice, so it runs twice for each message.
        if (eventDict.ContainsKey(name))
        {
            eventDict[name] += cb;
        }
        else
        {
            eventDict[name] = cb;
        }
    }
    public void AddOneLister(string name, Delegate cb)
    {
        if (oneDict.ContainsKey(name))
        {
            oneDict[name] += cb;
        }
        else
        {
            oneDict[name] = cb;
        }
    }

    //删除监听
    public void DelLister(string name, Delegate cb)
    {
        if (eventDict.ContainsKey(name))
        {
            eventDict[name] -= cb;
            // Removing the last delegate leaves null, so the key is deleted; a present key
            // therefore always has at least one listener.
            if (eventDict[name] == null)
            {
                eventDict.Remove(name);
            }
        }
    }
    public void DelOneLister(string name, Delegate cb)
    {
        if (oneDict.ContainsKey(name))
        {
            oneDict[name] -= cb;
            if (oneDict[name] == null)
            {
                oneDict.Remove(name);
            }
        }
    }

}
