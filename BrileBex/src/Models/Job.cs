/*
 * Plain data holder for a job's identifier, type, status and creation time.
 */
using System;

namespace BrileBex.Models
{
    public class Job
    {
        public string JobId { get; set; }

        public string Type { get; set; }

        public string Status { get; set; }

        public DateTime CreateDate { get; set; }
    }
}
