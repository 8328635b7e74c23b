/*
 * Plain holder that pairs a product name with a premium coin count.
 */
using UnityEngine;

public class PriceData {

    public string productName;
    public int numOfPremiumCoins;

}
