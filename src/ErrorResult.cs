/*
 * Pairs a success flag with an integer error code, both private.
 */
using UnityEngine;

public class ErrorResult
{
    bool sucess;
    int errorCode;
}
