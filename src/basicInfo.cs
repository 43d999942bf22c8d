/*
 * Holds the player's saved progress: gold, scores, owned and equipped guns, sound and coupon
 * flags, and ranking figures, marked Serializable for binary saving.
 */
using System;
using System.Collections.Generic;

// 플레이어 저장 데이터
[Serializable]
public class basicInfo {
    public int Gold;
    public int BestScore;
    public int EqipGun;
    public List<int> MyGunList = new List<int>();
    public bool IsSoundOn;
    public bool IsCouponUsed;
    public double R_kill;
    public double R_shot;
    public double R_head;
    public double R_muderer;
    public double R_Accuracy;
    public double R_Critical;
}
