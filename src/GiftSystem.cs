using UnityEngine;
using System.Linq;   //内部で OrderBy メソッドを使用しています

public class GiftSystem : MonoBehaviour {
    static GiftSystem Instance;

    public static int LastReward;

    static int[] giftRewardTemplate = new int[] { 150, 150, 150, 150, 150, 300, 300, 500};

    /// <summary>
    /// Read during a claim before the counter is incremented. The first claim sets a 180 s wait,
    /// the second 600 s, and every later one 10800 s.
    /// </summary>
    public static int Timer {
        get{
            
            if (Game.User.m_giftCounter == 0){
                return 180;
            }else if(Game.User.m_giftCounter == 1){
				return 600;
			}else{
				return 10800;
			}

		}
	}

	/// <summary>
	/// Gets the remaining time.
	/// Could be negative if the gift has not been claimed for more than expiration limite.
	/// </summary>
	/// <value>The remaining time.</value>
    public static int RemainingTime{
        get{
            int now=Obdevel.Utils.Timestamp();
            // Negative once the gift is overdue; callers treat <= 0 as ready.
            return Game.User.m_nextGiftTimestamp-now;
        }
    }

    void Awake(){
        if(Instance == null){
            Instance = this;
            NotificationSystem.Subscribe(this);

        }
	}

    /// <summary>
    /// Claim a Reward.
    /// </summary>
    public static int Claim(){
        // Returns 0 and changes nothing while not ready. The first gift pays 500; later ones are
        // taken from the front of a shuffled bag stored on Game.User.
        int reward=0;
        if(RemainingTime <= 0){
			//	First gift : 500
			if(Game.User.m_giftCounter <= 0){
				reward = 500;
			}else{
                if(Game.User.m_giftStack.Count == 0){
                    NewGiftStack();
                }
				reward = Game.User.m_giftStack[0];
				Game.User.m_giftStack.RemoveAt(0);
			}
			Game.User.m_nextGiftTimestamp=Obdevel.Utils.Timestamp() + Timer;
			Game.User.AddCurrency(reward);
			Game.User.m_giftCounter++;
			LastReward = reward;
				
		}
		return reward;
    }

    /// <summary>
    /// Shuffles the eight template values by random sort keys. Each full bag therefore pays 1850 in
    /// total (5×150 + 2×300 + 500).
    /// </summary>
    public static void NewGiftStack(){
		System.Random rnd = new System.Random();
		int[] stack = giftRewardTemplate.OrderBy(x=>rnd.Next()).ToArray();
		Game.User.m_giftStack.Clear();
		Game.User.m_giftStack.AddRange(stack);
	}
}
