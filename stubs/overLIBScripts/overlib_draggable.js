/*
 * Stand-in for overLIB's overlib_draggable.js: defines the command names of that plug-in.
 */
olDefine(["DRAGGABLE", "ALTCUT", "DRAGIMG"]);
