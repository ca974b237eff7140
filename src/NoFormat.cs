/*
 * Formats any stat with its own ToString, adding nothing else.
 */
using UnityEngine;
using System;

public class NoFormat : StatFormatter {

	public NoFormat() {
	}

	public string format(System.Object stat) {
		return stat.ToString();
	}
}
