/*
 * Declares an empty class with no fields, methods or shared state.
 */
using UnityEngine;

public class LanguageManager {
}
