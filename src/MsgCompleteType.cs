// How a request completes: RECEIVE when its answer arrives; SEND (no callback) as soon as it is sent.
public enum MsgCompleteType
{
    RECEIVE,
    SEND,
}
