/*
 * Holds one command together with its string arguments as a single value.
 */
using UnityEngine;
using CUDLR;

namespace CUDLR
{
	internal struct QueuedCommand {
		public CommandAttribute command;
		public string[] args;
	}
}
