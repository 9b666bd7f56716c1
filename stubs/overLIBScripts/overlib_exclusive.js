/*
 * Stand-in for overLIB's overlib_exclusive.js: defines the command names of that plug-in.
 */
olDefine(["EXCLUSIVE", "EXCLUSIVESTATUS", "EXCLUSIVEOVERRIDE"]);
