/*
 * Four integer phase codes for a sequence, numbered 0 to 3.
 */
using UnityEngine;

public class E_NewsInfoEvent
{
	public const int Init = 0;
	public const int In = 1;
	public const int Wait = 2;
	public const int Out = 3;
}
