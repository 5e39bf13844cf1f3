/*
 * Holds two input fields and a score manager reference for a score test screen, and its three
 * action methods have empty bodies.
 */
using UnityEngine;
using Amazon.Runtime;
using UnityEngine.UI;

namespace Welrinor.Dalmelix
{
  public class DalmelixScoreTest : MonoBehaviour
  {
    private DalmelixScoreManager dalmelixScoreManager;

    public InputField levelText;
    public InputField scoreText;

    public void SubmitScore()
    {
    }
    public void LoadScore()
    {
    }

    public void LoadFriendScore()
    {
    }
  }
}
