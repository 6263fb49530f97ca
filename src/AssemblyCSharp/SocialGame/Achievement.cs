/*
 * Plain IAchievement implementation whose ReportProgress forwards id and percentCompleted to
 * Social.ReportProgress together with the caller's callback.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace AssemblyCSharp.SocialGame
{
    public class Achievement : IAchievement {
        public Achievement() { }

        public string Name { get; set; }
        public string Description { get; set; }

        public void ReportProgress(Action<bool> callback) {
            Social.ReportProgress(id, percentCompleted, callback);
        }

        public string id { get; set; }
        public double percentCompleted { get; set; }
        /// <summary>
        /// Only an exact value of 100 counts as completed, so 99.9 or 100.5 both give false.
        /// </summary>
        public bool completed { get {
            return percentCompleted == 100;
        } }
        public bool hidden { get; set; }
        public DateTime lastReportedDate { get; private set; }
    }

}
