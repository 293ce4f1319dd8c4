/*
 * Defines an observable, blowable power-up with an icon, duration, enabled flag and apply/clear
 * operations.
 */
using System.ComponentModel;

namespace Briveno
{
	public interface IPowerUp : IBlowableObject, INotifyPropertyChanged
	{
		string IconSpriteName { get; set; }
		float DurationSeconds { get; set; }
		bool PowerUpEnabled { get; set; }
		void ApplyPowerUp ();
		void ClearPowerUp ();
	}
}
