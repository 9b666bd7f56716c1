/*
 * Stand-in for overLIB's overlib_followscroll.js: defines the command names of that plug-in.
 */
olDefine(["FOLLOWSCROLL", "FOLLOWSCROLLREFRESH"]);
