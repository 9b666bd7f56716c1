/*
 * Stand-in for overLIB's overlib_hideform.js, which hides form elements under the popup in old
 * browsers; the pages of this project need nothing from it.
 */
