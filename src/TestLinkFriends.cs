/*
 * An empty MonoBehaviour with no fields or methods that only imports the tournament namespaces.
 */
using Welrinor;
using Welrinor.Dalmelix;
using Welrinor.Dalmelix.API;
using UnityEngine;

public class TestLinkFriends : MonoBehaviour
{
}
