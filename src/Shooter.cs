/*
 * Turns the board by rotationUnit degrees around Vector3.back when a left or right shot is
 * reported, easing toward the target in Update. While turning, each frame checks every bubble on
 * the child BubbleBoard. Bubbles near the top or side walls, or below y = -1, are removed and sent
 * to GameplayController's drop list.
 */
using System.Collections.Generic;
using UnityEngine;
using Welrinor;

public class Shooter : MonoBehaviour
{
    public float rotationUnit;
    public Transform axisPoint;
    float WALL_OFFSET = 0.1f;
    private bool leftHit;
    private bool rightHit;
    private bool centerHit;
    private bool rotationTriggered;

    private float angle;
    private Quaternion newRotation;
    
    BubbleBoard bubbleBoard;

    void Start()
    {
        bubbleBoard = GetComponentInChildren<BubbleBoard>();
    }

    void Rotate()
    {
        if (leftHit)
        {
            leftHit = false;
            // Left gives +1 and right -1 as the multiplier on rotationUnit; angle keeps its last
            // value if neither flag is set.
            angle = 1;
        }
        else if (rightHit)
        {
            rightHit = false;
            angle = -1;
        }
        // The target builds on the current rotation, so a shot during a turn steps from the partly
        // turned pose, not from the previous target.
        newRotation = transform.rotation * Quaternion.AngleAxis(rotationUnit * angle, Vector3.back);
    }

    public void OnLeftShoot()
    {
        rotationTriggered = true;
        leftHit = true;
        Rotate();
    }

    public void OnRightShoot()
    {
        rotationTriggered = true;
        rightHit = true;
        Rotate();
    }

    public void Update()
    {
        if (rotationTriggered)
        {
            Debug.Log("Rotating board");
            // Lerp with Time.deltaTime as t covers a fraction of the remaining turn each frame, so
            // the motion slows as it nears the target.
            transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, Time.deltaTime);
            // Unity's Quaternion equality is approximate, so the turn ends once the rotation is
            // close to the target.
            if (transform.rotation == newRotation)
            {
                rotationTriggered = false;
            }
            CheckBubbleBounds();
        }
    }

    void CheckBubbleBounds()
    {
        // Hits are collected first and removed afterwards, because removing from a standard
        // collection during its own foreach breaks the enumeration.
        List<Bubble> bubbles = new List<Bubble>();
        foreach (Bubble item in bubbleBoard.getBubbleList())
        {
            // The top margin is 0.5 and the side margins are WALL_OFFSET (0.1). With a RightWall
            // of 3, for example, a bubble at x 2.95 is dropped.
            if (item.transform.position.y >= GameplayController.TopWall - 0.5f ||
               item.transform.position.x >= GameplayController.RightWall - WALL_OFFSET ||
               item.transform.position.x <= GameplayController.LeftWall + WALL_OFFSET ||
               item.transform.position.y <= -1)
            {
                bubbles.Add(item);
            }
        }
        if (bubbles.Count > 0)
        {
            foreach (Bubble item in bubbles)
            {
                bubbleBoard.getBubbleList().Remove(item);
                item.DisconnectBubble(false);
                // Needs a GameplayController in the scene to take the dropped bubble.
                WelrinorSingletonScene<GameplayController>.Instance.AddBubbleToDropList(item);
            }
        }
    }
}
