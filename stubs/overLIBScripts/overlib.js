/*
 * Stand-in for overLIB's overlib.js, written for this project from what OverLibWrapper's
 * markup calls: every core command name is a global, overlib(text, ...) shows the text (with
 * CAPTION above it) in the overDiv beside the pointer, nd() hides it and overlib_pagedefaults(...)
 * keeps defaults for later calls. The plug-in stand-ins add their names through olDefine.
 */
var olCommands = {};
var olDefaults = {};
var olMouseX = 0, olMouseY = 0;

function olDefine(names) {
	for (var i = 0; i < names.length; i++)
		window[names[i]] = olCommands[names[i]] = { name: names[i] };
}

olDefine(["STICKY", "LEFT", "RIGHT", "CENTER", "ABOVE", "BELOW", "AUTOSTATUS", "AUTOSTATUSCAP",
	"HAUTO", "VAUTO", "FULLHTML", "CSSOFF", "CSSCLASS", "COMPATMODE", "DONOTHING", "FOLLOWMOUSE",
	"MOUSEOFF", "NOCLOSE", "WRAP", "WIDTH", "HEIGHT", "OFFSETX", "OFFSETY", "SNAPX", "SNAPY",
	"FIXX", "FIXY", "RELX", "RELY", "TIMEOUT", "DELAY", "BORDER", "PADX", "PADY", "CELLPAD",
	"INARRAY", "CAPARRAY", "FUNCTION", "FGCOLOR", "BGCOLOR", "TEXTCOLOR", "CAPCOLOR", "CLOSECOLOR",
	"TEXTFONT", "CAPTIONFONT", "CLOSEFONT", "TEXTSIZE", "CAPTIONSIZE", "CLOSESIZE", "FGBACKGROUND",
	"BGBACKGROUND", "CAPICON", "BACKGROUND", "FGCLASS", "BGCLASS", "TEXTFONTCLASS",
	"CAPTIONFONTCLASS", "CLOSEFONTCLASS", "CAPTION", "CLOSETEXT", "CLOSETITLE", "STATUS",
	"USEOVERTWO"]);

// Capture runs before the element's own handler, so overlib() sees where the pointer is.
function olTrack(e) {
	olMouseX = e.pageX;
	olMouseY = e.pageY;
}
document.addEventListener("mousemove", olTrack, true);
document.addEventListener("mouseover", olTrack, true);

// Reads command, value, value, ... runs into options; a flag gets true.
function olOptions(args, start, options) {
	var current = null;
	for (var i = start; i < args.length; i++) {
		var a = args[i];
		if (a && olCommands[a.name] === a) {
			current = a.name;
			options[current] = true;
		} else if (current) {
			options[current] = options[current] === true ? a : options[current] + "," + a;
		}
	}
	return options;
}

function overlib_pagedefaults() {
	olOptions(arguments, 0, olDefaults);
}

function olShow(divId, args) {
	var options = {};
	for (var k in olDefaults)
		options[k] = olDefaults[k];
	var textGiven = args.length > 0 && !(args[0] && olCommands[args[0].name] === args[0]);
	olOptions(args, textGiven ? 1 : 0, options);
	var div = document.getElementById(divId);
	if (!div) {
		div = document.createElement("div");
		div.id = divId;
		div.style.position = "absolute";
		div.style.zIndex = 1001;
		document.body.appendChild(div);
	}
	var bg = options.BGCOLOR || "#333399";
	div.innerHTML = (options.CAPTION ? "<div style=\"color:" + (options.CAPCOLOR || "#FFFFFF") +
		";font-weight:bold;padding:2px\">" + options.CAPTION + "</div>" : "") +
		"<div style=\"padding:2px;background:" + (options.FGCOLOR || "#CCCCFF") + ";color:" +
		(options.TEXTCOLOR || "#000000") + "\">" + (textGiven ? args[0] : "") + "</div>";
	div.style.background = bg;
	div.style.border = "1px solid " + bg;
	div.style.width = (options.WIDTH > 0 ? options.WIDTH : 200) + "px";
	div.style.left = (olMouseX + (options.OFFSETX > 0 ? +options.OFFSETX : 10)) + "px";
	div.style.top = (olMouseY + (options.OFFSETY > 0 ? +options.OFFSETY : 10)) + "px";
	div.style.visibility = "visible";
	return true;
}

function olHide(divId) {
	var div = document.getElementById(divId);
	if (div)
		div.style.visibility = "hidden";
	return true;
}

function overlib() {
	return olShow("overDiv", arguments);
}

function nd() {
	return olHide("overDiv");
}
