' Placeholder for Office's own licensing script OSPP.VBS, which is installed with Office and is not this project's to ship.
