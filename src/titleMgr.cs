/*
 * Drives the title shop. Instance finds or creates the root _titleMgr, GoToLackOfMoney shows the
 * popup and records it as Data's current popup, and SetTheShopList hides each buy button whose gun
 * is owned.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class titleMgr : MonoBehaviour {

    public GameObject lackOfMoneyPop; // 돈 부족 팝업
    public List<GameObject> buyBtnList = new List<GameObject>(); // 상점 구매 버튼
    static titleMgr mine = null;

    public static titleMgr Instance {
        get {
            if(mine == null)
            {
                GameObject go = mLib.Lib.getRootObj("_titleMgr");
                mine = go == null ? new GameObject("_titleMgr").AddComponent<titleMgr>() : go.GetComponent<titleMgr>();
            }
            return mine;
        }
    }

    public void GoToLackOfMoney()
    {
        lackOfMoneyPop.SetActive(true);
        Data.Instance.curPop = lackOfMoneyPop;
    }

    // 산 무기는 구매 버튼을 끈다
    public void SetTheShopList()
    {
        for (int index = 0; index < buyBtnList.Count; index++)
        {
            // The gun number is the button's grandparent name, e.g. entry "7" > grid > button; a
            // non-numeric name throws FormatException.
            int num = Convert.ToInt32(buyBtnList[index].transform.parent.parent.name);
            buyBtnList[index].SetActive(!Data.playerData.MyGunList.Contains(num));
        }
    }
}
