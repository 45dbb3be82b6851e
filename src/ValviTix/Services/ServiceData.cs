using System;
using System.Collections.Generic;
using UnityEngine;

namespace ValviTix.Services
{
    /// <summary>
    /// The answer of a PuzzleBank call: its status and its data.
    /// </summary>
    public class ServiceResponse<T>
    {
        public ServiceResponse(ServiceResponseStatus status, T data)
        {
            Status = status;
            Data = data;
        }

        public ServiceResponseStatus Status { get; private set; }

        public T Data { get; private set; }

        public string Error
        {
            get { return Status.ToString(); }
        }
    }

    public enum ServiceResponseStatus
    {
        Success,
        ErrorDuplicate,
        ErrorUnauthorize,
        ErrorBadRequest,
        ErrorBadData,
        ErrorUnknown
    }

    /// <summary>
    /// Stored as an int in PlayerPrefs; Guest is the default.
    /// </summary>
    public enum PuzzleBankUserRoles
    {
        Guest = 0,
        RegisteredUser,
        Moderator,
        MVP,
        PowerUser,
        VIP,
        Administrator
    }

    public enum PromoCodeStatus
    {
        OK,
        Invalid
    }

    /// <summary>
    /// What a redeemed promo code carries.
    /// </summary>
    public class PromoData
    {
        public PromoCodeStatus CodeStatus { get; set; }

        public List<FeatureUnlock> FeaturesUnlock { get; set; }

        public List<VirtualGood> VirtualGoods { get; set; }
    }

    public class FeatureUnlock
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }

    public class VirtualGood
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }

    public class PuzzleApp
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public override string ToString()
        {
            return string.Format("PuzzleApp {0} ({1})", Name, Id);
        }
    }

    /// <summary>
    /// A shared level, with where its thumbnail is uploaded.
    /// </summary>
    public class PuzzleData
    {
        public string Id { get; set; }

        public string AuthorName { get; set; }

        public int downloadcount { get; set; }

        public int Likes { get; set; }

        public string imageuri { get; set; }

        public long shortid { get; set; }

        public string Content { get; set; }

        public string sasquerystring { get; set; }

        public string containername { get; set; }

        public string resourcename { get; set; }
    }

    public enum PuzzleLikeErrorCode
    {
        None,
        ErrorAlreadyLiked
    }

    public class PuzzleLikeResult
    {
        public bool Succeeded { get; set; }

        public int NewCount { get; set; }

        public int ErrorCode { get; set; }
    }

    public class IncrementDownloadCountResult
    {
    }

    public class SimpleBoolResult
    {
    }

    /// <summary>
    /// A player checked in on a device.
    /// </summary>
    public class PlayerDevice
    {
        public string playerid { get; set; }

        public string deviceid { get; set; }

        public string deviceType { get; set; }

        public string deviceModel { get; set; }

        public string gamertag { get; set; }

        public DateTime lastcheckindate { get; set; }
    }

    public class Leaderboard
    {
    }

    /// <summary>
    /// The PuzzleBank application id and secret, set on the PuzzleBankSettings prefab.
    /// </summary>
    public class PuzzleBankSettings : MonoBehaviour
    {
        public string ApplicationId;

        public string ApplicationSecret;
    }
}
