/*
 * Configuration for polling change notifications: an enable flag, queue identity, poll interval
 * and batch size, with defaults applied when a value is not set.
 */
namespace Pelrobex.Utils.FileSystem.Common;

public sealed class CloudWatchNotificationSettings
{
	public const string ConfigSection = "notifications";
	public const int DEFAULT_POLL_INTERVAL_SECONDS = 15;
	public const int DEFAULT_MAX_BATCH_SIZE = 32;

	public bool Enabled { get; set; }

	public string QueueName { get; set; }

	public string QueueUrl { get; set; }

	public string SubscriptionId { get; set; }

	/// <summary>
	/// Code reading this value treats zero or negative as the 15-second default.
	/// </summary>
	public int PollIntervalSeconds { get; set; } = DEFAULT_POLL_INTERVAL_SECONDS;

	public int MaxBatchSize { get; set; } = DEFAULT_MAX_BATCH_SIZE;
}
