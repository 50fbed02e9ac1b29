using System;
using Xunit;

// The tests share one database and some read whole tables, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataRWDAL.Tests
{
    /// <summary>
    /// Unique ids, so that each test works on rows of its own.
    /// </summary>
    public static class Ids
    {
        public static string New()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 12);
        }
    }
}
