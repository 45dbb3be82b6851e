/*
 * Builds typed leaderboard queries for three fixed leaderboard short codes, each in two forms: a
 * LeaderboardDataRequest form and an AroundMeLeaderboardRequest form. Each constructor passes the
 * request type name to the base class and adds the short code at once, so every instance targets a
 * single board. The fluent setters write further fields into the inherited request data and return
 * the same instance, so calls chain in any order. BuildResponse wraps the raw reply in the
 * matching typed response class from GameSparks.Api.Responses, and that class must agree with the
 * second generic argument.
 */
namespace GameSparks.Api.Requests
{
			using GameSparks.Core;
	        using GameSparks.Api.Responses;

	        using System.Collections.Generic;
	
				/// <summary>
				/// Queries the MOST_ONLINEBINGO board; the second generic argument ties this
				/// request to LeaderboardDataResponse_MOST_ONLINEBINGO, which is also what
				/// BuildResponse constructs.
				/// </summary>
				public class LeaderboardDataRequest_MOST_ONLINEBINGO : GSTypedRequest<LeaderboardDataRequest_MOST_ONLINEBINGO,LeaderboardDataResponse_MOST_ONLINEBINGO>
				{
					/// <summary>
					/// The base receives the request type name, and the short code is written
					/// before any setter can run, so an instance is never without a target board;
					/// no setter in this class changes it.
					/// </summary>
					public LeaderboardDataRequest_MOST_ONLINEBINGO() : base("LeaderboardDataRequest")
					{
						request.AddString("leaderboardShortCode", "MOST_ONLINEBINGO");
					}
					/// <summary>
					/// Receives the raw reply object and wraps it; if this returned a different
					/// response class, it would no longer agree with the type named in the generic
					/// arguments.
					/// </summary>
					override protected GSTypedResponse BuildResponse (GSObject response)
					{
						return new LeaderboardDataResponse_MOST_ONLINEBINGO (response);
					}
					/// <summary>
					/// Each setter adds one field to the shared request data and returns this, so a
					/// query reads as a chain, e.g. new
					/// LeaderboardDataRequest_MOST_ONLINEBINGO().SetEntryCount(10).SetSocial(true).
					/// </summary>
					public LeaderboardDataRequest_MOST_ONLINEBINGO SetChallengeInstanceId(string challengeInstanceId)
					{
						request.AddString("challengeInstanceId", challengeInstanceId);
						return this;
					}
					/// <summary>
					/// The count is added as a number with no range check in this class, so zero or
					/// negative values are passed on unchanged.
					/// </summary>
					public LeaderboardDataRequest_MOST_ONLINEBINGO SetEntryCount(long entryCount)
					{
						request.AddNumber("entryCount", entryCount);
						return this;
					}
					/// <summary>
					/// The list is handed over as given; this class does no null, empty or
					/// duplicate check on the ids.
					/// </summary>
					public LeaderboardDataRequest_MOST_ONLINEBINGO SetFriendIds(List<string> friendIds)
					{
						request.AddStringList("friendIds", friendIds);
						return this;
					}
					/// <summary>
					/// Added under its own key, separate from entryCount; the two numbers are not
					/// combined or checked against each other here.
					/// </summary>
					public LeaderboardDataRequest_MOST_ONLINEBINGO SetIncludeFirst(long includeFirst)
					{
						request.AddNumber("includeFirst", includeFirst);
						return this;
					}
					public LeaderboardDataRequest_MOST_ONLINEBINGO SetIncludeLast(long includeLast)
					{
						request.AddNumber("includeLast", includeLast);
						return this;
					}
					/// <summary>
					/// Only the LeaderboardDataRequest classes in this file expose an offset
					/// setter.
					/// </summary>
					public LeaderboardDataRequest_MOST_ONLINEBINGO SetOffset(long offset)
					{
						request.AddNumber("offset", offset);
						return this;
					}
					/// <summary>
					/// Sent as a boolean field named social, next to any friend or team lists
					/// already added.
					/// </summary>
					public LeaderboardDataRequest_MOST_ONLINEBINGO SetSocial(bool social)
					{
						request.AddBoolean("social", social);
						return this;
					}
					/// <summary>
					/// Team ids and team types go under separate keys, so setting one does not
					/// replace the other.
					/// </summary>
					public LeaderboardDataRequest_MOST_ONLINEBINGO SetTeamIds(List<string> teamIds)
					{
						request.AddStringList("teamIds", teamIds);
						return this;
					}
					public LeaderboardDataRequest_MOST_ONLINEBINGO SetTeamTypes(List<string> teamTypes)
					{
						request.AddStringList("teamTypes", teamTypes);
						return this;
					}
				}

				/// <summary>
				/// Around-me form for the same MOST_ONLINEBINGO short code; it uses the
				/// AroundMeLeaderboardRequest type name and exposes no offset or challenge-instance
				/// setter.
				/// </summary>
				public class AroundMeLeaderboardRequest_MOST_ONLINEBINGO : GSTypedRequest<AroundMeLeaderboardRequest_MOST_ONLINEBINGO,AroundMeLeaderboardResponse_MOST_ONLINEBINGO>
				{
					/// <summary>
					/// The short code string must match the one in
					/// LeaderboardDataRequest_MOST_ONLINEBINGO for both classes to query one board;
					/// a typo would still compile.
					/// </summary>
					public AroundMeLeaderboardRequest_MOST_ONLINEBINGO() : base("AroundMeLeaderboardRequest")
					{
						request.AddString("leaderboardShortCode", "MOST_ONLINEBINGO");
					}
					/// <summary>
					/// Returns the around-me response class, which reads the same data, first and
					/// last lists as the data response.
					/// </summary>
					override protected GSTypedResponse BuildResponse (GSObject response)
					{
						return new AroundMeLeaderboardResponse_MOST_ONLINEBINGO (response);
					}
					/// <summary>
					/// As in the data request, the count is passed through with no bounds check.
					/// </summary>
					public AroundMeLeaderboardRequest_MOST_ONLINEBINGO SetEntryCount(long entryCount)
					{
						request.AddNumber("entryCount", entryCount);
						return this;
					}
					public AroundMeLeaderboardRequest_MOST_ONLINEBINGO SetFriendIds(List<string> friendIds)
					{
						request.AddStringList("friendIds", friendIds);
						return this;
					}
					public AroundMeLeaderboardRequest_MOST_ONLINEBINGO SetIncludeFirst(long includeFirst)
					{
						request.AddNumber("includeFirst", includeFirst);
						return this;
					}
					public AroundMeLeaderboardRequest_MOST_ONLINEBINGO SetIncludeLast(long includeLast)
					{
						request.AddNumber("includeLast", includeLast);
						return this;
					}
					/// <summary>
					/// Chaining works the same way here: each call returns this instance.
					/// </summary>
					public AroundMeLeaderboardRequest_MOST_ONLINEBINGO SetSocial(bool social)
					{
						request.AddBoolean("social", social);
						return this;
					}
					public AroundMeLeaderboardRequest_MOST_ONLINEBINGO SetTeamIds(List<string> teamIds)
					{
						request.AddStringList("teamIds", teamIds);
						return this;
					}
					public AroundMeLeaderboardRequest_MOST_ONLINEBINGO SetTeamTypes(List<string> teamTypes)
					{
						request.AddStringList("teamTypes", teamTypes);
						return this;
					}
				}

            
            
            /// <summary>
            /// Same shape as the MOST_ONLINEBINGO pair, for the FRIENDSBINGO_LB_WEEKLY board; its
            /// replies carry the SUM-BINGO entry value.
            /// </summary>
            public class LeaderboardDataRequest_FRIENDSBINGO_LB_WEEKLY :
                GSTypedRequest<LeaderboardDataRequest_FRIENDSBINGO_LB_WEEKLY, LeaderboardDataResponse_FRIENDSBINGO_LB_WEEKLY>
            {
                /// <summary>
                /// The short code is fixed at construction, so one class per board is needed;
                /// targeting another board means adding another class pair.
                /// </summary>
                public LeaderboardDataRequest_FRIENDSBINGO_LB_WEEKLY() : base("LeaderboardDataRequest")
                {
                    request.AddString("leaderboardShortCode", "FRIENDSBINGO_LB_WEEKLY");
                }

                /// <summary>
                /// Must construct LeaderboardDataResponse_FRIENDSBINGO_LB_WEEKLY so that the entry
                /// lists come back as _LeaderboardEntry_FRIENDSBINGO_LB_WEEKLY.
                /// </summary>
                override protected GSTypedResponse BuildResponse(GSObject response)
                {
                    return new LeaderboardDataResponse_FRIENDSBINGO_LB_WEEKLY(response);
                }

                /// <summary>
                /// The challenge instance id is added as a string with no null check here.
                /// </summary>
                public LeaderboardDataRequest_FRIENDSBINGO_LB_WEEKLY SetChallengeInstanceId(string challengeInstanceId)
                {
                    request.AddString("challengeInstanceId", challengeInstanceId);
                    return this;
                }

                public LeaderboardDataRequest_FRIENDSBINGO_LB_WEEKLY SetEntryCount(long entryCount)
                {
                    request.AddNumber("entryCount", entryCount);
                    return this;
                }

                public LeaderboardDataRequest_FRIENDSBINGO_LB_WEEKLY SetFriendIds(List<string> friendIds)
                {
                    request.AddStringList("friendIds", friendIds);
                    return this;
                }

                public LeaderboardDataRequest_FRIENDSBINGO_LB_WEEKLY SetIncludeFirst(long includeFirst)
                {
                    request.AddNumber("includeFirst", includeFirst);
                    return this;
                }

                public LeaderboardDataRequest_FRIENDSBINGO_LB_WEEKLY SetIncludeLast(long includeLast)
                {
                    request.AddNumber("includeLast", includeLast);
                    return this;
                }

                /// <summary>
                /// The offset is stored as a number; no lower bound is enforced in this method.
                /// </summary>
                public LeaderboardDataRequest_FRIENDSBINGO_LB_WEEKLY SetOffset(long offset)
                {
                    request.AddNumber("offset", offset);
                    return this;
                }

                public LeaderboardDataRequest_FRIENDSBINGO_LB_WEEKLY SetSocial(bool social)
                {
                    request.AddBoolean("social", social);
                    return this;
                }

                public LeaderboardDataRequest_FRIENDSBINGO_LB_WEEKLY SetTeamIds(List<string> teamIds)
                {
                    request.AddStringList("teamIds", teamIds);
                    return this;
                }

                public LeaderboardDataRequest_FRIENDSBINGO_LB_WEEKLY SetTeamTypes(List<string> teamTypes)
                {
                    request.AddStringList("teamTypes", teamTypes);
                    return this;
                }
            }

            /// <summary>
            /// Around-me form of the FRIENDSBINGO_LB_WEEKLY query, with the same setters as the
            /// other around-me classes.
            /// </summary>
            public class AroundMeLeaderboardRequest_FRIENDSBINGO_LB_WEEKLY :
                GSTypedRequest<AroundMeLeaderboardRequest_FRIENDSBINGO_LB_WEEKLY,
                    AroundMeLeaderboardResponse_FRIENDSBINGO_LB_WEEKLY>
            {
                /// <summary>
                /// The short code here must stay identical to the one in the data request above, or
                /// the two forms query different boards.
                /// </summary>
                public AroundMeLeaderboardRequest_FRIENDSBINGO_LB_WEEKLY() : base("AroundMeLeaderboardRequest")
                {
                    request.AddString("leaderboardShortCode", "FRIENDSBINGO_LB_WEEKLY");
                }

                /// <summary>
                /// Wraps the reply in the around-me response, whose entries share the entry class
                /// used by the data response.
                /// </summary>
                override protected GSTypedResponse BuildResponse(GSObject response)
                {
                    return new AroundMeLeaderboardResponse_FRIENDSBINGO_LB_WEEKLY(response);
                }

                public AroundMeLeaderboardRequest_FRIENDSBINGO_LB_WEEKLY SetEntryCount(long entryCount)
                {
                    request.AddNumber("entryCount", entryCount);
                    return this;
                }

                public AroundMeLeaderboardRequest_FRIENDSBINGO_LB_WEEKLY SetFriendIds(List<string> friendIds)
                {
                    request.AddStringList("friendIds", friendIds);
                    return this;
                }

                public AroundMeLeaderboardRequest_FRIENDSBINGO_LB_WEEKLY SetIncludeFirst(long includeFirst)
                {
                    request.AddNumber("includeFirst", includeFirst);
                    return this;
                }

                public AroundMeLeaderboardRequest_FRIENDSBINGO_LB_WEEKLY SetIncludeLast(long includeLast)
                {
                    request.AddNumber("includeLast", includeLast);
                    return this;
                }

                public AroundMeLeaderboardRequest_FRIENDSBINGO_LB_WEEKLY SetSocial(bool social)
                {
                    request.AddBoolean("social", social);
                    return this;
                }

                public AroundMeLeaderboardRequest_FRIENDSBINGO_LB_WEEKLY SetTeamIds(List<string> teamIds)
                {
                    request.AddStringList("teamIds", teamIds);
                    return this;
                }

                public AroundMeLeaderboardRequest_FRIENDSBINGO_LB_WEEKLY SetTeamTypes(List<string> teamTypes)
                {
                    request.AddStringList("teamTypes", teamTypes);
                    return this;
                }
            }

            
            
            /// <summary>
            /// Data request for the ONLINEBINGO_LB_WEEKLY board; its entries expose the BINGO
            /// value, as with MOST_ONLINEBINGO.
            /// </summary>
            public class LeaderboardDataRequest_ONLINEBINGO_LB_WEEKLY : GSTypedRequest<LeaderboardDataRequest_ONLINEBINGO_LB_WEEKLY, LeaderboardDataResponse_ONLINEBINGO_LB_WEEKLY>
            {
                public LeaderboardDataRequest_ONLINEBINGO_LB_WEEKLY() : base("LeaderboardDataRequest")
                {
                    // The board code is written once in the constructor; later setters only add
                    // other fields.
                    request.AddString("leaderboardShortCode", "ONLINEBINGO_LB_WEEKLY");
                }

                /// <summary>
                /// Pairs with LeaderboardDataResponse_ONLINEBINGO_LB_WEEKLY, which matches the
                /// generic argument above.
                /// </summary>
                override protected GSTypedResponse BuildResponse(GSObject response)
                {
                    return new LeaderboardDataResponse_ONLINEBINGO_LB_WEEKLY(response);
                }

                public LeaderboardDataRequest_ONLINEBINGO_LB_WEEKLY SetChallengeInstanceId(string challengeInstanceId)
                {
                    request.AddString("challengeInstanceId", challengeInstanceId);
                    return this;
                }

                public LeaderboardDataRequest_ONLINEBINGO_LB_WEEKLY SetEntryCount(long entryCount)
                {
                    request.AddNumber("entryCount", entryCount);
                    return this;
                }

                public LeaderboardDataRequest_ONLINEBINGO_LB_WEEKLY SetFriendIds(List<string> friendIds)
                {
                    request.AddStringList("friendIds", friendIds);
                    return this;
                }

                public LeaderboardDataRequest_ONLINEBINGO_LB_WEEKLY SetIncludeFirst(long includeFirst)
                {
                    request.AddNumber("includeFirst", includeFirst);
                    return this;
                }

                public LeaderboardDataRequest_ONLINEBINGO_LB_WEEKLY SetIncludeLast(long includeLast)
                {
                    request.AddNumber("includeLast", includeLast);
                    return this;
                }

                public LeaderboardDataRequest_ONLINEBINGO_LB_WEEKLY SetOffset(long offset)
                {
                    request.AddNumber("offset", offset);
                    return this;
                }

                public LeaderboardDataRequest_ONLINEBINGO_LB_WEEKLY SetSocial(bool social)
                {
                    request.AddBoolean("social", social);
                    return this;
                }

                public LeaderboardDataRequest_ONLINEBINGO_LB_WEEKLY SetTeamIds(List<string> teamIds)
                {
                    request.AddStringList("teamIds", teamIds);
                    return this;
                }

                public LeaderboardDataRequest_ONLINEBINGO_LB_WEEKLY SetTeamTypes(List<string> teamTypes)
                {
                    request.AddStringList("teamTypes", teamTypes);
                    return this;
                }
            }

            /// <summary>
            /// Around-me form for ONLINEBINGO_LB_WEEKLY, with no offset or challenge-instance
            /// setter.
            /// </summary>
            public class AroundMeLeaderboardRequest_ONLINEBINGO_LB_WEEKLY :
                GSTypedRequest<AroundMeLeaderboardRequest_ONLINEBINGO_LB_WEEKLY, AroundMeLeaderboardResponse_ONLINEBINGO_LB_WEEKLY>
            {
                /// <summary>
                /// Uses the same short code string as the data request for this board.
                /// </summary>
                public AroundMeLeaderboardRequest_ONLINEBINGO_LB_WEEKLY() : base("AroundMeLeaderboardRequest")
                {
                    request.AddString("leaderboardShortCode", "ONLINEBINGO_LB_WEEKLY");
                }

                /// <summary>
                /// Returns the typed around-me response so that callers get
                /// _LeaderboardEntry_ONLINEBINGO_LB_WEEKLY entries.
                /// </summary>
                override protected GSTypedResponse BuildResponse(GSObject response)
                {
                    return new AroundMeLeaderboardResponse_ONLINEBINGO_LB_WEEKLY(response);
                }

                public AroundMeLeaderboardRequest_ONLINEBINGO_LB_WEEKLY SetEntryCount(long entryCount)
                {
                    request.AddNumber("entryCount", entryCount);
                    return this;
                }

                public AroundMeLeaderboardRequest_ONLINEBINGO_LB_WEEKLY SetFriendIds(List<string> friendIds)
                {
                    request.AddStringList("friendIds", friendIds);
                    return this;
                }

                public AroundMeLeaderboardRequest_ONLINEBINGO_LB_WEEKLY SetIncludeFirst(long includeFirst)
                {
                    request.AddNumber("includeFirst", includeFirst);
                    return this;
                }

                public AroundMeLeaderboardRequest_ONLINEBINGO_LB_WEEKLY SetIncludeLast(long includeLast)
                {
                    request.AddNumber("includeLast", includeLast);
                    return this;
                }

                public AroundMeLeaderboardRequest_ONLINEBINGO_LB_WEEKLY SetSocial(bool social)
                {
                    request.AddBoolean("social", social);
                    return this;
                }

                /// <summary>
                /// Team ids are passed as given, and a later call to SetTeamTypes adds its own
                /// separate key.
                /// </summary>
                public AroundMeLeaderboardRequest_ONLINEBINGO_LB_WEEKLY SetTeamIds(List<string> teamIds)
                {
                    request.AddStringList("teamIds", teamIds);
                    return this;
                }

                public AroundMeLeaderboardRequest_ONLINEBINGO_LB_WEEKLY SetTeamTypes(List<string> teamTypes)
                {
                    request.AddStringList("teamTypes", teamTypes);
                    return this;
                }
            }
}
