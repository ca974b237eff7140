/*
 * Contract for turning a stat value of any type into display text.
 */
using System;

public interface StatFormatter {
	string format(System.Object stat);
}
