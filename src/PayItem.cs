/*
 * Serializable record of one purchasable item: its charge id, monthly flag, and per-store names
 * and prices.
 */
using System;
using UnityEngine;

//计费信息
[Serializable]
public class PayItem
{

	public int chargeId;
	public bool isMonthly;
    //服务器数据
    public string displayName;
	//GooglePlay
	public string gpName;
	public float gpPrice;		//gp商店的价格
	//MyApp
	public string miName;		
	public float miPrice;
	//IOS
	public string iosName;
	public float iosPrice;
}
