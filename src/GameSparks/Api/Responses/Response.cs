/*
 * Wraps leaderboard replies in typed classes, one set per leaderboard short code. Each response
 * subclass passes the raw data to its base and adds three properties that read the "data", "first"
 * and "last" object lists, turning each element into the entry class for that board. Each entry
 * class extends LeaderboardDataResponse._LeaderboardData and adds one numeric getter for the
 * board's score field. The constructors keep no state of their own, so all reading happens in the
 * getters, each time they are called. The request classes' BuildResponse methods create these
 * objects.
 */
namespace GameSparks.Api.Responses
{
	using GameSparks.Core;
	
				/// <summary>
				/// Typed data response for MOST_BINGO, whose elements are wrapped as
				/// _LeaderboardEntry_MOST_BINGO.
				/// </summary>
				public class LeaderboardDataResponse_MOST_BINGO : LeaderboardDataResponse
				{
					/// <summary>
					/// The body is empty; the base holds the data that the getters read through
					/// response.
					/// </summary>
					public LeaderboardDataResponse_MOST_BINGO(GSData data): base(data)
	                {}
					
				    /// <summary>
				    /// Each read creates a new GSEnumerable over the "data" list and pairs it with
				    /// a lambda that wraps each element as an entry. Repeated reads therefore build
				    /// separate enumerables, so keep the result in a variable when it is used
				    /// several times.
				    /// </summary>
				    public GSEnumerable<_LeaderboardEntry_MOST_BINGO> Data_MOST_BINGO {
						get {
							return new GSEnumerable<_LeaderboardEntry_MOST_BINGO>(response.GetObjectList("data"), data => new _LeaderboardEntry_MOST_BINGO(data));
						}
					}
					
					
					/// <summary>
					/// Same conversion as Data_MOST_BINGO, applied to the "first" list.
					/// </summary>
					public GSEnumerable<_LeaderboardEntry_MOST_BINGO> First_MOST_BINGO {
						get {
							return new GSEnumerable<_LeaderboardEntry_MOST_BINGO>(response.GetObjectList("first"), data => new _LeaderboardEntry_MOST_BINGO(data));
						}
					}
					
					
					/// <summary>
					/// Same conversion again, applied to the "last" list.
					/// </summary>
					public GSEnumerable<_LeaderboardEntry_MOST_BINGO> Last_MOST_BINGO {
						get {
							return new GSEnumerable<_LeaderboardEntry_MOST_BINGO>(response.GetObjectList("last"), data => new _LeaderboardEntry_MOST_BINGO(data));
						}
					}	
				}

				/// <summary>
				/// Around-me counterpart with the same three properties and keys; it differs only
				/// in its base class, AroundMeLeaderboardResponse.
				/// </summary>
				public class AroundMeLeaderboardResponse_MOST_BINGO : AroundMeLeaderboardResponse
				{
					public AroundMeLeaderboardResponse_MOST_BINGO(GSData data): base(data)
	                {}
					
				    public GSEnumerable<_LeaderboardEntry_MOST_BINGO> Data_MOST_BINGO {
						get {
							return new GSEnumerable<_LeaderboardEntry_MOST_BINGO>(response.GetObjectList("data"), data => new _LeaderboardEntry_MOST_BINGO(data));
						}
					}
					
					
					public GSEnumerable<_LeaderboardEntry_MOST_BINGO> First_MOST_BINGO {
						get {
							return new GSEnumerable<_LeaderboardEntry_MOST_BINGO>(response.GetObjectList("first"), data => new _LeaderboardEntry_MOST_BINGO(data));
						}
					}
					
					
					public GSEnumerable<_LeaderboardEntry_MOST_BINGO> Last_MOST_BINGO {
						get {
							return new GSEnumerable<_LeaderboardEntry_MOST_BINGO>(response.GetObjectList("last"), data => new _LeaderboardEntry_MOST_BINGO(data));
						}
					}	
				}

            
            
            /// <summary>
            /// Built by LeaderboardDataRequest_MOST_ONLINEBINGO.BuildResponse; its lists yield
            /// entries that expose BINGO.
            /// </summary>
            public class LeaderboardDataResponse_MOST_ONLINEBINGO : LeaderboardDataResponse
            {
                public LeaderboardDataResponse_MOST_ONLINEBINGO(GSData data) : base(data)
                {
                }

                /// <summary>
                /// The lambda parameter named data is separate from the "data" key string; each
                /// element of the list is passed to the entry constructor.
                /// </summary>
                public GSEnumerable<_LeaderboardEntry_MOST_ONLINEBINGO> Data_MOST_ONLINEBINGO
                {
                    get
                    {
                        return new GSEnumerable<_LeaderboardEntry_MOST_ONLINEBINGO>(response.GetObjectList("data"),
                            data => new _LeaderboardEntry_MOST_ONLINEBINGO(data));
                    }
                }


                /// <summary>
                /// Reads the "first" list with the same element conversion.
                /// </summary>
                public GSEnumerable<_LeaderboardEntry_MOST_ONLINEBINGO> First_MOST_ONLINEBINGO
                {
                    get
                    {
                        return new GSEnumerable<_LeaderboardEntry_MOST_ONLINEBINGO>(response.GetObjectList("first"),
                            data => new _LeaderboardEntry_MOST_ONLINEBINGO(data));
                    }
                }


                /// <summary>
                /// Reads the "last" list with the same element conversion.
                /// </summary>
                public GSEnumerable<_LeaderboardEntry_MOST_ONLINEBINGO> Last_MOST_ONLINEBINGO
                {
                    get
                    {
                        return new GSEnumerable<_LeaderboardEntry_MOST_ONLINEBINGO>(response.GetObjectList("last"),
                            data => new _LeaderboardEntry_MOST_ONLINEBINGO(data));
                    }
                }
            }

            /// <summary>
            /// Built by AroundMeLeaderboardRequest_MOST_ONLINEBINGO.BuildResponse, with entries of
            /// the same class as the data response.
            /// </summary>
            public class AroundMeLeaderboardResponse_MOST_ONLINEBINGO : AroundMeLeaderboardResponse
            {
                public AroundMeLeaderboardResponse_MOST_ONLINEBINGO(GSData data) : base(data)
                {
                }

                /// <summary>
                /// A fresh enumerable is created on every access, as in the data response.
                /// </summary>
                public GSEnumerable<_LeaderboardEntry_MOST_ONLINEBINGO> Data_MOST_ONLINEBINGO
                {
                    get
                    {
                        return new GSEnumerable<_LeaderboardEntry_MOST_ONLINEBINGO>(response.GetObjectList("data"),
                            data => new _LeaderboardEntry_MOST_ONLINEBINGO(data));
                    }
                }


                public GSEnumerable<_LeaderboardEntry_MOST_ONLINEBINGO> First_MOST_ONLINEBINGO
                {
                    get
                    {
                        return new GSEnumerable<_LeaderboardEntry_MOST_ONLINEBINGO>(response.GetObjectList("first"),
                            data => new _LeaderboardEntry_MOST_ONLINEBINGO(data));
                    }
                }


                public GSEnumerable<_LeaderboardEntry_MOST_ONLINEBINGO> Last_MOST_ONLINEBINGO
                {
                    get
                    {
                        return new GSEnumerable<_LeaderboardEntry_MOST_ONLINEBINGO>(response.GetObjectList("last"),
                            data => new _LeaderboardEntry_MOST_ONLINEBINGO(data));
                    }
                }
            }

            
            
            /// <summary>
            /// One element of a MOST_ONLINEBINGO list; the base class supplies the general
            /// leaderboard fields, and this class adds only the board's score value.
            /// </summary>
            public class _LeaderboardEntry_MOST_ONLINEBINGO : LeaderboardDataResponse._LeaderboardData
            {
                public _LeaderboardEntry_MOST_ONLINEBINGO(GSData data) : base(data)
                {
                }

                /// <summary>
                /// Reads the number stored under BINGO; the type is nullable, so check HasValue
                /// before using the value.
                /// </summary>
                public long? BINGO
                {
                    get { return response.GetNumber("BINGO"); }
                }
            }

            
            
            /// <summary>
            /// Typed data response for FRIENDSBINGO_LB_WEEKLY, whose entries expose SUM_BINGO.
            /// </summary>
            public class LeaderboardDataResponse_FRIENDSBINGO_LB_WEEKLY : LeaderboardDataResponse
            {
                public LeaderboardDataResponse_FRIENDSBINGO_LB_WEEKLY(GSData data) : base(data)
                {
                }

                /// <summary>
                /// Wraps each element of the "data" list as
                /// _LeaderboardEntry_FRIENDSBINGO_LB_WEEKLY when the result is enumerated.
                /// </summary>
                public GSEnumerable<_LeaderboardEntry_FRIENDSBINGO_LB_WEEKLY> Data_FRIENDSBINGO_LB_WEEKLY
                {
                    get
                    {
                        return new GSEnumerable<_LeaderboardEntry_FRIENDSBINGO_LB_WEEKLY>(response.GetObjectList("data"),
                            data => new _LeaderboardEntry_FRIENDSBINGO_LB_WEEKLY(data));
                    }
                }


                public GSEnumerable<_LeaderboardEntry_FRIENDSBINGO_LB_WEEKLY> First_FRIENDSBINGO_LB_WEEKLY
                {
                    get
                    {
                        return new GSEnumerable<_LeaderboardEntry_FRIENDSBINGO_LB_WEEKLY>(response.GetObjectList("first"),
                            data => new _LeaderboardEntry_FRIENDSBINGO_LB_WEEKLY(data));
                    }
                }


                public GSEnumerable<_LeaderboardEntry_FRIENDSBINGO_LB_WEEKLY> Last_FRIENDSBINGO_LB_WEEKLY
                {
                    get
                    {
                        return new GSEnumerable<_LeaderboardEntry_FRIENDSBINGO_LB_WEEKLY>(response.GetObjectList("last"),
                            data => new _LeaderboardEntry_FRIENDSBINGO_LB_WEEKLY(data));
                    }
                }
            }

            /// <summary>
            /// Around-me counterpart for FRIENDSBINGO_LB_WEEKLY, reading the same three keys.
            /// </summary>
            public class AroundMeLeaderboardResponse_FRIENDSBINGO_LB_WEEKLY : AroundMeLeaderboardResponse
            {
                public AroundMeLeaderboardResponse_FRIENDSBINGO_LB_WEEKLY(GSData data) : base(data)
                {
                }

                public GSEnumerable<_LeaderboardEntry_FRIENDSBINGO_LB_WEEKLY> Data_FRIENDSBINGO_LB_WEEKLY
                {
                    get
                    {
                        return new GSEnumerable<_LeaderboardEntry_FRIENDSBINGO_LB_WEEKLY>(response.GetObjectList("data"),
                            data => new _LeaderboardEntry_FRIENDSBINGO_LB_WEEKLY(data));
                    }
                }


                public GSEnumerable<_LeaderboardEntry_FRIENDSBINGO_LB_WEEKLY> First_FRIENDSBINGO_LB_WEEKLY
                {
                    get
                    {
                        return new GSEnumerable<_LeaderboardEntry_FRIENDSBINGO_LB_WEEKLY>(response.GetObjectList("first"),
                            data => new _LeaderboardEntry_FRIENDSBINGO_LB_WEEKLY(data));
                    }
                }


                public GSEnumerable<_LeaderboardEntry_FRIENDSBINGO_LB_WEEKLY> Last_FRIENDSBINGO_LB_WEEKLY
                {
                    get
                    {
                        return new GSEnumerable<_LeaderboardEntry_FRIENDSBINGO_LB_WEEKLY>(response.GetObjectList("last"),
                            data => new _LeaderboardEntry_FRIENDSBINGO_LB_WEEKLY(data));
                    }
                }
            }

            
            
            /// <summary>
            /// Entry for FRIENDSBINGO_LB_WEEKLY; its score field name differs from those of the
            /// other boards.
            /// </summary>
            public class _LeaderboardEntry_FRIENDSBINGO_LB_WEEKLY : LeaderboardDataResponse._LeaderboardData
            {
                public _LeaderboardEntry_FRIENDSBINGO_LB_WEEKLY(GSData data) : base(data)
                {
                }

                /// <summary>
                /// The key contains a hyphen, which is not legal in a C# identifier, so the
                /// property is named SUM_BINGO but must keep reading "SUM-BINGO"; renaming the key
                /// string would break the lookup.
                /// </summary>
                public long? SUM_BINGO
                {
                    get { return response.GetNumber("SUM-BINGO"); }
                }
            }

            
            
            /// <summary>
            /// Typed data response for ONLINEBINGO_LB_WEEKLY, following the same three-list
            /// pattern.
            /// </summary>
            public class LeaderboardDataResponse_ONLINEBINGO_LB_WEEKLY : LeaderboardDataResponse
            {
                public LeaderboardDataResponse_ONLINEBINGO_LB_WEEKLY(GSData data) : base(data)
                {
                }

                public GSEnumerable<_LeaderboardEntry_ONLINEBINGO_LB_WEEKLY> Data_ONLINEBINGO_LB_WEEKLY
                {
                    get
                    {
                        return new GSEnumerable<_LeaderboardEntry_ONLINEBINGO_LB_WEEKLY>(response.GetObjectList("data"),
                            data => new _LeaderboardEntry_ONLINEBINGO_LB_WEEKLY(data));
                    }
                }


                /// <summary>
                /// Reads the "first" list; only the line layout differs from the other getters.
                /// </summary>
                public GSEnumerable<_LeaderboardEntry_ONLINEBINGO_LB_WEEKLY> First_ONLINEBINGO_LB_WEEKLY
                {
                    get
                    {
                        return new GSEnumerable<_LeaderboardEntry_ONLINEBINGO_LB_WEEKLY>(
                            response.GetObjectList("first"), data => new _LeaderboardEntry_ONLINEBINGO_LB_WEEKLY(data));
                    }
                }


                public GSEnumerable<_LeaderboardEntry_ONLINEBINGO_LB_WEEKLY> Last_ONLINEBINGO_LB_WEEKLY
                {
                    get
                    {
                        return new GSEnumerable<_LeaderboardEntry_ONLINEBINGO_LB_WEEKLY>(response.GetObjectList("last"),
                            data => new _LeaderboardEntry_ONLINEBINGO_LB_WEEKLY(data));
                    }
                }
            }

            /// <summary>
            /// Around-me counterpart for ONLINEBINGO_LB_WEEKLY.
            /// </summary>
            public class AroundMeLeaderboardResponse_ONLINEBINGO_LB_WEEKLY : AroundMeLeaderboardResponse
            {
                public AroundMeLeaderboardResponse_ONLINEBINGO_LB_WEEKLY(GSData data) : base(data)
                {
                }

                public GSEnumerable<_LeaderboardEntry_ONLINEBINGO_LB_WEEKLY> Data_ONLINEBINGO_LB_WEEKLY
                {
                    get
                    {
                        return new GSEnumerable<_LeaderboardEntry_ONLINEBINGO_LB_WEEKLY>(response.GetObjectList("data"),
                            data => new _LeaderboardEntry_ONLINEBINGO_LB_WEEKLY(data));
                    }
                }


                public GSEnumerable<_LeaderboardEntry_ONLINEBINGO_LB_WEEKLY> First_ONLINEBINGO_LB_WEEKLY
                {
                    get
                    {
                        return new GSEnumerable<_LeaderboardEntry_ONLINEBINGO_LB_WEEKLY>(
                            response.GetObjectList("first"), data => new _LeaderboardEntry_ONLINEBINGO_LB_WEEKLY(data));
                    }
                }


                public GSEnumerable<_LeaderboardEntry_ONLINEBINGO_LB_WEEKLY> Last_ONLINEBINGO_LB_WEEKLY
                {
                    get
                    {
                        return new GSEnumerable<_LeaderboardEntry_ONLINEBINGO_LB_WEEKLY>(response.GetObjectList("last"),
                            data => new _LeaderboardEntry_ONLINEBINGO_LB_WEEKLY(data));
                    }
                }
            }

            
            
            /// <summary>
            /// Entry for ONLINEBINGO_LB_WEEKLY; it reads the same BINGO key as the MOST_ONLINEBINGO
            /// entry but is a separate class, so the two cannot be used interchangeably.
            /// </summary>
            public class _LeaderboardEntry_ONLINEBINGO_LB_WEEKLY : LeaderboardDataResponse._LeaderboardData
            {
                public _LeaderboardEntry_ONLINEBINGO_LB_WEEKLY(GSData data) : base(data)
                {
                }

                /// <summary>
                /// Nullable, as with the other score getters, so callers should handle an entry
                /// whose BINGO value is null.
                /// </summary>
                public long? BINGO
                {
                    get { return response.GetNumber("BINGO"); }
                }
            }
}
