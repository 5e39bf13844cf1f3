/*
 * Placeholder button class that adds nothing to its base.
 */
using Welrinor;

public class LifePurchasedButton : WelrinorButtonInteractable
{
}
