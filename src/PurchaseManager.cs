/*
 * Declares a class with no fields, properties or methods.
 */
using UnityEngine;

public class PurchaseManager
{
}
