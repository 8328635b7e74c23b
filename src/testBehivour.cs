/*
 * Switches a test character between two states chosen at random. Idle plays idle clips and picks a
 * new state after five seconds. Walk sends the NavMeshAgent to a random nearby point and picks a
 * new state on arrival.
 */
using UnityEngine;
using System.Collections;

public class testBehivour : MonoBehaviour
{
  public Animation animationClass;
  public NavMeshAgent agent;
  
  public TestBehaivourType tbt;
  
  public string[] idleClip;
  // Use this for initialization
  void Start ()
  {
    // Random.Range with ints excludes the maximum, so the state index is 0 or 1.
    changeState((TestBehaivourType)Random.Range(0,2));
  }
  
  void Update()
  {
  	checkAnimation();
  }
  
  private void changeState(TestBehaivourType testBT)
  {
    tbt = testBT;
    
    switch(testBT){
      case TestBehaivourType.idle:
        animationClass.CrossFade("idle0");
        StartCoroutine(countDownIdleTime());
      break;
      
      case TestBehaivourType.walk:
         
        toTargetPlace();
      break;
    }
  }
  
  private void checkAnimation()
  {
    switch(tbt){
        case TestBehaivourType.idle:
          if (!animationClass.isPlaying){
            // Once a clip ends, a random entry of idleClip follows.
            animationClass.CrossFade(idleClip[Random.Range(0, idleClip.Length)]  );
          }
        break;
        case TestBehaivourType.walk:
          if (agent.remainingDistance <= 0.1f ){
            changeState((TestBehaivourType)Random.Range(0,2));        
          }else
          if (!animationClass.isPlaying){
            animationClass.Play("walk0");
          }
        break;
      }
  }
  
  private IEnumerator countDownIdleTime()
  {
    yield return new WaitForSeconds(5f);
    changeState((TestBehaivourType)Random.Range(0,2));
  }
  
  private void toTargetPlace()
  {
    // x lies in -2 to 2 and z in -2 to 1, keeping the agent's current height.
    Vector3 targetPlace = new Vector3(Random.Range(-2.0f, 2.0f), agent.gameObject.transform.position.y, Random.Range(-2.0f, 1.0f));
    agent.destination = targetPlace;
  }
}
