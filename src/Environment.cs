/*
 * Lists two build environments, development and production, as an enum.
 */
using UnityEngine;

public enum Environment { DEVELOPMENT, PRODUCTION }
