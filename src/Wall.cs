using UnityEngine;

public class Wall : MonoBehaviour {

    private int CurrentCount;
    private bool isSend;

    public int Count=2;
    /// <summary>
    /// Destroyed on the Count-th bullet hit (2 by default); a shell hits through its trigger.
    /// isSend stops further counting once destruction has been requested.
    /// </summary>
    void OnTriggerEnter(Collider o)
    {
        if(isSend)
        {
            return;
        }

        if (o.gameObject.tag == "Bullet")
        {
            // The bullet must carry _Bullet, and its FirePlayer must have a Player component.
            Player player = o.gameObject.GetComponent<_Bullet>().FirePlayer.GetComponent<Player>();
            if (player != null)
            {
                CurrentCount++;
                if(CurrentCount>=Count)
                {
                    isSend = true;
                    Destroy(this.gameObject);

                 }
             }
        }
    }
}
