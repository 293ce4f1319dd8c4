/*
 * Defines an observable power-up contract that has only a settable duration in seconds.
 */
using System.ComponentModel;

namespace Briveno
{
	public interface IAutoPowerUp : INotifyPropertyChanged
	{
		float DurationSeconds { get; set; }
	}
}
