/*
 * Stores an account type name together with its required field names, and gives a copy method and
 * an in-place overwrite method.
 */
using System;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
	[Preserve(AllMembers = true)]
	public class AlternateAccount : RealmObject, ICloneable
	{
		public string AccountTypeName { get; set; }

		[Ignored]
		public string[][] RequiredFields { get; set; }

		/// <summary>
		/// Array Clone is shallow, so the copy shares the inner string arrays of RequiredFields.
		/// </summary>
		public object Clone() => new AlternateAccount
		{
			AccountTypeName = (AccountTypeName?.Clone() as string),
			RequiredFields = RequiredFields?.Clone() as string[][]
		};

		public void Update(AlternateAccount alternateAccount)
		{
			// A null source leaves this account unchanged.
			if (alternateAccount == null) return;
			AccountTypeName = (alternateAccount.AccountTypeName?.Clone() as string);
			RequiredFields = alternateAccount.RequiredFields?.Clone() as string[][];
		}
	}
}
