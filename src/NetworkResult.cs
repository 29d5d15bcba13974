// The result byte of a fish book answer.
public enum NetworkResult
{
    Failure = 0,
    Success = 1,
}
