/*
 * Plain record of seven integer counts, one per named field.
 */
using UnityEngine;

public class NumberOfAnimationType  {
	public int noOfIdle;
	public int noOfLHand;
	public int noOfRHand;
	public int noOfHead;
	public int noOfLFoot;
	public int noOfRFoot;
	public int noOfTummy;
}
