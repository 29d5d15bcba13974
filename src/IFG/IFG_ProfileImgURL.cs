/*
 * Requests profile image URLs for one account ID or a list of IDs. Both return IEnumerator, so the
 * work advances only as the caller iterates it, and the callback is optional.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace IFG
{
    public interface IFG_ProfileImgURL
    {
        IEnumerator RequestProfileImageUrl(int accId, Action callback = null);
        IEnumerator RequestProfileImageUrl(List<int> accId_List, Action callback = null);
    }
}
